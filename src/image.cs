/*
 * Holds images with one byte per sample and moves them between memory and uncompressed BMP files.
 * Image_ctor fills the raw Image block (width, height, channels, bits, maxValue, pixel array), and
 * the fast accessors scale its bytes to and from doubles in 0..1 through maxValue. Image_read
 * parses the BMP headers, picks masks or a palette, builds the image in place with Image_ctor and
 * fills it row by row through setPixelFast. Image_write does the reverse for one or three
 * channels. convolve makes a new image through applyFilter, and the array copy helpers give a
 * vector storage of its own copied from another's.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module
{
	/// <summary>
	/// Starting size of the GLUT window, passed to glutInitWindowSize in window_init.
	/// </summary>
	public static int window_width = 300;
	public static int window_height = 300;
	/// <summary>
	/// Set by the -t argument in main; while it is true no GLUT window exists and image_replace
	/// posts no redisplay.
	/// </summary>
	public static bool textMode = false;

	/// <summary>
	/// Uses 8 bits a sample, so maxValue is 255.
	/// </summary>
	public static unsafe Image* Image_ctor(Image* self, int w, int h, int channels)
	{
		return (Image_ctor(self, w, h, channels, 8));
	}

	/// <summary>
	/// Builds the image in place over self, writing each field at its offset. maxValue is 2^bits -
	/// 1 (8 bits give 255), and pixels get one byte per sample, w * h * channels of them, computed
	/// in int; Image_read keeps that product in range with its size check.
	/// </summary>
	public static unsafe Image* Image_ctor(Image* self, int w, int h, int channels, int bits)
	{
		(*((int*)(self))) = w;
		(*((int*)(((nint)self) + 4))) = h;
		(*((int*)(((nint)self) + 8))) = channels;
		(*((int*)(((nint)self) + 12))) = bits;
		(*((int*)(((nint)self) + 16))) = ((1 << bits) - 1);
		(*((void**)(((nint)self) + 20))) = new_array(((uint)((w * h) * channels)));
		return (self);
	}

	public static unsafe double getPixelFast(Image* self, int x, int y, int c)
	{
		// Divides the stored byte by maxValue, so with 8 bits a stored 102 gives 0.4.
		return ((*((*((byte**)(((nint)self) + 20))) + Image_index(self, x, y, c))) / ((double)(*((int*)(((nint)self) + 16)))));
	}

	/// <summary>
	/// The inverse of getPixelFast: 0.4 times 255 is 102, which is rounded and stored as a byte.
	/// </summary>
	public static unsafe void setPixelFast(Image* self, int x, int y, int c, double value)
	{
		(*((*((byte**)(((nint)self) + 20))) + Image_index(self, x, y, c))) = ((byte)round((value * (*((int*)(((nint)self) + 16))))));
	}

	public static unsafe void setPixelFast(Image* self, int x, int y, Pixel* p)
	{
		// Takes one double per channel from the Pixel, in channel order; a one-channel image uses
		// only the first.
		for (int c = 0; (c < (*((int*)(((nint)self) + 8)))); c = (c + 1)) {
			setPixelFast(self, x, y, c, (*(((double*)p) + c)));
		}
	}

	// reads an uncompressed BMP of 8 (palettized), 16, 24 or 32 bits, or of 16 or 32 bits with bit fields
	public static unsafe void Image_read(Image* self, sbyte* filename)
	{
		// ifstream_vbase_dtor at the end is reached on every path, including a failed open.
		std.basic_ifstream stream;
		std.basic_ifstream* fp = ifstream_ctor(&stream, filename, 32);
		ReadOnlySpan<byte> why = default;
		if (ios_base_fail((std.ios_base*)ios_vbase(fp))) {
			why = "can't open the file"u8;
		}
		else {
			// The 14-byte file header comes first, then the 40-byte info header; fields that are
			// not used are still read, so the stream stays in step.
			ushort type = read_word(fp);
			read_dword(fp);
			read_dword(fp);
			uint offset = read_dword(fp);
			uint headerSize = read_dword(fp);
			int width = read_long(fp);
			int height = read_long(fp);
			read_word(fp);
			int depth = read_word(fp);
			uint compression = read_dword(fp);
			read_dword(fp);
			read_long(fp);
			read_long(fp);
			uint colors = read_dword(fp);
			read_dword(fp);
			// Bytes consumed so far: 14 + 40.
			uint position = 54;
			uint* masks = stackalloc uint[3];
			// 19778 is the BMP signature read as a little-endian word. A negative height is
			// allowed and marks rows stored top-down. A file too short for the headers fails the
			// stream and is caught here as well.
			if (((type != 19778) || (headerSize < 40) || (width <= 0) || (height == 0) || ios_base_fail((std.ios_base*)ios_vbase(fp)))) {
				why = "not a BMP file"u8;
			}
			else if (((((long)width) * 32) > int.MaxValue) || (((((long)width) * Math.Abs((long)height)) * 3) > int.MaxValue)) {
				why = "the image is too large"u8;
			}
			else if (((depth == 16) || (depth == 32)) && (compression == 3)) {
				masks[0] = read_dword(fp);
				masks[1] = read_dword(fp);
				masks[2] = read_dword(fp);
				position = (position + 12);
			}
			else if ((depth == 16) && (compression == 0)) {
				// Default 16-bit layout: red in bits 10 to 14, green in bits 5 to 9, blue in bits
				// 0 to 4.
				masks[0] = 31744;
				masks[1] = 992;
				masks[2] = 31;
			}
			else if ((depth == 32) && (compression == 0)) {
				// Default 32-bit layout: red, green and blue in bytes 2, 1 and 0; the top byte is
				// ignored.
				masks[0] = 16711680;
				masks[1] = 65280;
				masks[2] = 255;
			}
			else if ((((depth != 8) && (depth != 24)) || (compression != 0))) {
				why = "only uncompressed BMPs of 8, 16, 24 or 32 bits are read"u8;
			}
			if ((why.Length == 0)) {
				// Skips the rest of an info header longer than 40 bytes; after bitfield masks with
				// a 40-byte header, position is already past this point and nothing is skipped.
				for (; (position < (14 + headerSize)); position = (position + 1)) {
					istream_get((std.basic_istream*)fp);
				}
				// Room for the largest palette: 256 entries of 4 bytes each (blue, green, red,
				// unused).
				byte* palette = stackalloc byte[1024];
				bool grey = true;
				if ((depth == 8)) {
					// A count of 0 means the full 256 entries; larger counts are capped at 256.
					if (((colors == 0) || (colors > 256))) {
						colors = 256;
					}
					for (int i = 0; (i < (colors * 4)); i = (i + 1)) {
						palette[i] = ((byte)istream_get((std.basic_istream*)fp));
					}
					// The image counts as grey when every entry read has equal blue, green and
					// red; one channel then holds it.
					for (int i = 0; (i < (colors * 4)); i = (i + 4)) {
						grey = (grey && (palette[i] == palette[(i + 1)]) && (palette[i] == palette[(i + 2)]));
					}
					position = (position + (colors * 4));
				}
				// Skips any gap up to the pixel data offset given in the file header.
				for (; (position < offset); position = (position + 1)) {
					istream_get((std.basic_istream*)fp);
				}
				int channels = (((depth == 8) && grey) ? 1 : 3);
				int rows = Math.Abs(height);
				// Image_ctor runs only now, once depth and palette have fixed the channel count;
				// on any earlier error self is left untouched.
				Image_ctor(self, width, rows, channels);
				// Rows are padded to a multiple of 4 bytes: 2 pixels at 24 bits are 48 bits, and
				// (48 + 31) / 32 * 4 = 8 bytes, 6 of data and 2 of padding.
				int rowBytes = ((((width * depth) + 31) / 32) * 4);
				for (int row = 0; ((row < rows) && !ios_base_fail((std.ios_base*)ios_vbase(fp))); row = (row + 1)) {
					// With a positive height the first stored row is the bottom one: for 2 rows,
					// row 0 goes to y = 1.
					int y = ((height < 0) ? row : ((rows - row) - 1));
					int bytes = 0;
					for (int x = 0; (x < width); x = (x + 1)) {
						if ((depth == 8)) {
							// Palette entries are blue, green, red, so channel c takes byte 2 - c;
							// for a grey palette, the single channel takes byte 2.
							byte* color = (palette + (((byte)istream_get((std.basic_istream*)fp)) * 4));
							for (int c = 0; (c < channels); c = (c + 1)) {
								setPixelFast(self, x, y, c, (color[(2 - c)] / 255.0));
							}
						}
						else if ((depth == 24)) {
							// Stored order is blue, green, red, so channel 2 is read first.
							for (int c = 2; (c >= 0); c = (c - 1)) {
								setPixelFast(self, x, y, c, (istream_get((std.basic_istream*)fp) / 255.0));
							}
						}
						else {
							uint w = ((depth == 16) ? read_word(fp) : read_dword(fp));
							for (int c = 0; (c < 3); c = (c + 1)) {
								// (m & -m) - 1 sets the bits below the mask's lowest set bit, so
								// shift is the count of trailing zeros: 0xFF00 gives 0xFF and a
								// shift of 8. The divisor is the mask's largest value, 255 for 8
								// bits, and 1L keeps a full 32-bit mask from overflowing the
								// shift.
								int shift = bitcount(((masks[c] & ((~masks[c]) + 1)) - 1));
								setPixelFast(self, x, y, c, (((w & masks[c]) >> shift) / ((double)((1L << bitcount(masks[c])) - 1))));
							}
						}
						// Counts the bytes this row has used, so the padding up to rowBytes can be
						// skipped.
						bytes = (bytes + (depth / 8));
					}
					for (; (bytes < rowBytes); bytes = (bytes + 1)) {
						istream_get((std.basic_istream*)fp);
					}
				}
				// A short file leaves no partial image: the pixels are freed and the pointer is
				// cleared.
				if (ios_base_fail((std.ios_base*)ios_vbase(fp))) {
					why = "the file is truncated"u8;
					Image_dtor(self);
					(*((void**)(((nint)self) + 20))) = null;
				}
			}
		}
		// Each failure above is reported here as Image, the file name and the reason.
		if ((why.Length != 0)) {
			ostream_insert(cerr, "Image: "u8);
			ostream_insert(cerr, filename);
			ostream_insert(cerr, ": "u8);
			ostream_insert(cerr, why);
			endl(cerr);
		}
		ifstream_vbase_dtor(fp);
	}

	// writes an uncompressed BMP: 24 bits for three channels, 8 bits with a grey palette for one
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool Image_write(Image* self, sbyte* filename)
	{
		std.basic_ofstream stream;
		std.basic_ofstream* fp = ofstream_ctor(&stream, filename, 48);
		bool opened = !ios_base_fail((std.ios_base*)ios_vbase(fp));
		if (!opened) {
			ostream_insert(cerr, "Image: "u8);
			ostream_insert(cerr, filename);
			ostream_insert(cerr, ": can't open the file"u8);
			endl(cerr);
		}
		else {
			int width = (*((int*)self));
			int height = (*((int*)(((nint)self) + 4)));
			int channels = (*((int*)(((nint)self) + 8)));
			// A 3-pixel grey row has 3 data bytes and is padded to 4.
			int rowBytes = (((((width * channels) * 8) + 31) / 32) * 4);
			// One channel needs a 256-entry palette after the headers: 54 + 256 * 4 = 1078.
			uint offset = ((uint)((channels == 1) ? 1078 : 54));
			write_word(19778, fp);
			write_dword(((uint)(offset + (rowBytes * height))), fp);
			write_dword(0, fp);
			write_dword(offset, fp);
			write_dword(40, fp);
			write_long(width, fp);
			write_long(height, fp);
			write_word(1, fp);
			// 8 bits for one channel and 24 for three.
			write_word(((ushort)(channels * 8)), fp);
			write_dword(0, fp);
			write_dword(((uint)(rowBytes * height)), fp);
			write_long(2835, fp);
			write_long(2835, fp);
			write_dword(((uint)((channels == 1) ? 256 : 0)), fp);
			write_dword(0, fp);
			for (uint i = 0; ((channels == 1) && (i < 256)); i = (i + 1)) {
				// i * 65793 is i * 0x010101: an entry whose blue, green and red are all i, with
				// the top byte 0.
				write_dword((i * 65793), fp);
			}
			// Writes the bottom row first, as a positive height requires, and each pixel's
			// channels from last to first, so three channels come out as blue, green, red.
			for (int y = (height - 1); (y >= 0); y = (y - 1)) {
				int bytes = 0;
				for (int x = 0; (x < width); x = (x + 1)) {
					for (int c = (channels - 1); (c >= 0); c = (c - 1)) {
						ostream_put((std.basic_ostream*)fp, ((sbyte)round((getPixelFast(self, x, y, c) * 255.0))));
						bytes = (bytes + 1);
					}
				}
				for (; (bytes < rowBytes); bytes = (bytes + 1)) {
					ostream_put((std.basic_ostream*)fp, 0);
				}
			}
		}
		ofstream_vbase_dtor(fp);
		return (opened);
	}

	public static unsafe Image* convolve(Image* src, Filter* f)
	{
		// A new image with the same size and channels, allocated with @new and owned by the
		// caller; applyFilter gets both images for each pixel and channel.
		Image* result = Image_ctor((Image*)@new(((uint)sizeof(Image))), (*((int*)src)), (*((int*)(((nint)src) + 4))), (*((int*)(((nint)src) + 8))));
		for (int y = 0; (y < (*((int*)(((nint)src) + 4)))); y = (y + 1)) {
			for (int x = 0; (x < (*((int*)src))); x = (x + 1)) {
				for (int c = 0; (c < (*((int*)(((nint)src) + 8)))); c = (c + 1)) {
					applyFilter(src, result, f, x, y, c);
				}
			}
		}
		return (result);
	}

	public static unsafe void menu_help()
	{
		ostream_insert(cerr, "Keys: h help, q quit.\nRight mouse button: the menu:\n  File: Open..., Save...\n  Process: Edge Detect, Grey, Noisify..., Emboss\n  Help, Quit\nText mode (-t): type a command's number, h for help or q to quit.\n"u8);
		flush(cerr);
	}

	public static unsafe IntVector* IntVector_ctor(IntVector* self, IntVector* toCopy)
	{
		(*((void**)(((nint)self) + 4))) = null;
		// The data pointer was nulled just above because IntArray_copy frees the target's old
		// array before allocating, and a new vector has none.
		IntArray_copy((IntArray*)self, (IntArray*)toCopy);
		return (self);
	}

	public static unsafe void IntArray_copy(IntArray* self, IntArray* toCopy)
	{
		// Frees the old array, then allocates size * 4 bytes and copies into them, so the target
		// ends up with storage of its own.
		int size = (*((int*)toCopy));
		delete_array((*((void**)(((nint)self) + 4))));
		(*((int*)self)) = size;
		(*((void**)(((nint)self) + 4))) = new_array(((uint)(size * 4)));
		memmove((*((void**)(((nint)self) + 4))), (*((void**)(((nint)toCopy) + 4))), ((uint)(size * 4)));
	}

	public static unsafe void DoubleArray_copy(DoubleArray* self, DoubleArray* toCopy)
	{
		// The same as IntArray_copy, with 8-byte doubles.
		int size = (*((int*)toCopy));
		delete_array((*((void**)(((nint)self) + 4))));
		(*((int*)self)) = size;
		(*((void**)(((nint)self) + 4))) = new_array(((uint)(size * 8)));
		memmove((*((void**)(((nint)self) + 4))), (*((void**)(((nint)toCopy) + 4))), ((uint)(size * 8)));
	}
}
