/*
 * Checks the image code by calling Module's functions, imported with using static. Make builds
 * filled images. Bmp assembles BMP files in memory, Temp writes them to disk and Read loads them
 * through the file-name constructor. At turns a sample back into a 0..255 level for exact
 * comparisons. The tests cover the processing steps, the BMP reader's formats and refusals, the
 * stream's end-of-file state, interpolation, drawing, matrix and vector copies, and the bounds of
 * setPixel and Image_good. The images, strings and temp files made here are not freed or deleted.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static Module;

public unsafe class ImageTests
{
	/// <summary>
	/// Sets every sample through setPixel.
	/// </summary>
	public static Image* Make(int w, int h, int channels, double value)
	{
		Image* image = Image_ctor((Image*)@new((uint)sizeof(Image)), w, h, channels);
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
				for (int c = 0; c < channels; c++)
					setPixel(image, x, y, c, value);
		return image;
	}

	/// <summary>
	/// Scales a sample back to a 0..255 level and rounds it: 0.4 gives 102.
	/// </summary>
	public static int At(Image* image, int x, int y, int c) => (int)Math.Round(getPixel(image, x, y, c) * 255);

	/// <summary>
	/// An ANSI C string in unmanaged memory, for the char* parameters.
	/// </summary>
	public static sbyte* Str(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s);

	public static string Temp(byte[] bytes)
	{
		// GetTempFileName creates an empty file, which is then overwritten with the bytes.
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, bytes);
		return path;
	}

	// a BMP file: headers, then what follows them (masks, palette), then the rows as given
	public static byte[] Bmp(int w, int h, int depth, uint compression, byte[] extra, byte[] rows, uint colors = 0)
	{
		// BinaryWriter writes little-endian, as BMP fields are. The pixel offset is 54 +
		// extra.Length, so Image_read takes masks or a palette from extra and finds the rows right
		// after them.
		var s = new MemoryStream();
		var b = new BinaryWriter(s);
		// Field order: the signature, file size, reserved word and pixel offset, then the 40-byte
		// info header with width, height, one plane, depth, compression, data size, resolution,
		// colour count and important colours.
		b.Write((ushort)0x4D42); b.Write(54 + extra.Length + rows.Length); b.Write(0); b.Write(54 + extra.Length);
		b.Write(40); b.Write(w); b.Write(h); b.Write((ushort)1); b.Write((ushort)depth); b.Write(compression);
		b.Write(rows.Length); b.Write(2835); b.Write(2835); b.Write(colors); b.Write(0);
		b.Write(extra); b.Write(rows);
		return s.ToArray();
	}

	public static Image* Read(byte[] bytes) => Image_ctor((Image*)@new((uint)sizeof(Image)), Str(Temp(bytes)));

	[Fact]
	public void Grey_WeighsRedGreenBlue_AndGivesNullForOneChannel()
	{
		Image* image = Make(3, 1, 3, 0);
		setPixel(image, 0, 0, 0, 250 / 255.0);
		setPixel(image, 1, 0, 1, 200 / 255.0);
		setPixel(image, 2, 0, 2, 200 / 255.0);
		Image* grey = ip_grey(image);
		Assert.Equal(1, Image_getChannels(grey));
		// 75, 118 and 22 are 0.3 of red 250, 0.59 of green 200 and 0.11 of blue 200.
		Assert.Equal(new[] { 75, 118, 22 }, new[] { At(grey, 0, 0, 0), At(grey, 1, 0, 0), At(grey, 2, 0, 0) });
		Assert.True(ip_grey(grey) == null);
	}

	[Fact]
	public void EdgeDetect_GivesZeroOnFlat_AndOneAtABrightDot()
	{
		Image* flat = ip_edge_detect(Make(5, 5, 3, 0.5));
		Assert.Equal(3, Image_getChannels(flat));
		Assert.Equal(0, At(flat, 2, 2, 1));
		Image* dot = Make(5, 5, 1, 0);
		setPixel(dot, 2, 2, 0, 1);
		Image* edges = ip_edge_detect(dot);
		// A lone bright dot gives the full level at its centre and none beside it.
		Assert.Equal(255, At(edges, 2, 2, 0));
		Assert.Equal(0, At(edges, 1, 2, 0));
	}

	[Fact]
	public void Emboss_GivesHalfOnFlat_AndGreyPlusHalfWhereTheShiftLeavesTheImage()
	{
		Image* embossed = warp_emboss(Make(5, 5, 3, 0.2));
		Assert.Equal(1, Image_getChannels(embossed));
		// A tolerance of 0.004 allows about one level in 255.
		Assert.Equal(0.5, getPixel(embossed, 3, 1, 0), 0.004);
		Assert.Equal(0.7, getPixel(embossed, 0, 0, 0), 0.004);
	}

	[Fact]
	public void Noisify_KeepsTheImageAtAlphaZero_AndSpreadsValuesAtAlphaOne()
	{
		Image* image = Make(20, 20, 3, 0.4);
		Image* kept = ip_noisify(image, 0);
		// At alpha 0 each sample keeps 0.4, which is level 102.
		Assert.Equal(102, At(kept, 7, 3, 2));
		Image* noisy = ip_noisify(image, 1);
		var seen = new System.Collections.Generic.HashSet<int>();
		for (int x = 0; x < 20; x++)
			seen.Add(At(noisy, x, 5, 0));
		// Across 20 pixels of one row, more than 10 distinct levels and at least one below 128
		// show a real spread.
		Assert.True(seen.Count > 10);
		Assert.Contains(seen, v => v < 128);
	}

	[Fact]
	public void Read_24Bit_BottomUpWithPaddedRows()
	{
		// bottom row first: blue, white; then the top row: red, green; 2 bytes of padding a row
		Image* image = Read(Bmp(2, 2, 24, 0, new byte[0], new byte[] { 255, 0, 0, 255, 255, 255, 0, 0, 0, 0, 255, 0, 255, 0, 0, 0 }));
		Assert.True(Image_good(image));
		Assert.Equal(3, Image_getChannels(image));
		// The second stored row is y = 0, holding red at x 0 and green at x 1; the first stored
		// row is y = 1, holding blue, then white.
		Assert.Equal(255, At(image, 0, 0, 0));
		Assert.Equal(255, At(image, 1, 0, 1));
		Assert.Equal(255, At(image, 0, 1, 2));
		Assert.Equal(0, At(image, 0, 1, 0));
		Assert.Equal(255, At(image, 1, 1, 0));
	}

	[Fact]
	public void Read_8BitGreyPalette_TopDown_GivesOneChannel()
	{
		byte[] palette = new byte[12];
		for (int i = 0; i < 3; i++)
			palette[4 * i] = palette[4 * i + 1] = palette[4 * i + 2] = (byte)(i * 100);
		// A height of -2 stores rows top-down, and 3 pixels of 8 bits pad to 4 bytes. So the rows
		// are indices 0, 1, 2 and 2, 2, 1 into the palette 0, 100, 200. colors = 3 makes the
		// reader take just 12 palette bytes.
		Image* image = Read(Bmp(3, -2, 8, 0, palette, new byte[] { 0, 1, 2, 0, 2, 2, 1, 0 }, 3));
		Assert.True(Image_good(image));
		Assert.Equal(1, Image_getChannels(image));
		Assert.Equal(new[] { 0, 100, 200, 200, 100 }, new[] { At(image, 0, 0, 0), At(image, 1, 0, 0), At(image, 2, 0, 0), At(image, 0, 1, 0), At(image, 2, 1, 0) });
	}

	[Fact]
	public void Read_32BitBitfields_TakesEachChannelFromItsMask()
	{
		byte[] masks = new byte[12];
		BitConverter.GetBytes(0xFF000000u).CopyTo(masks, 0);
		BitConverter.GetBytes(0x00FF0000u).CopyTo(masks, 4);
		BitConverter.GetBytes(0x0000FF00u).CopyTo(masks, 8);
		// With masks on bytes 3, 2 and 1, the word 0x10204000 gives 0x10 = 16, 0x20 = 32 and 0x40
		// = 64; its low byte lies outside every mask.
		Image* image = Read(Bmp(1, 1, 32, 3, masks, BitConverter.GetBytes(0x10204000u)));
		Assert.True(Image_good(image));
		Assert.Equal(new[] { 16, 32, 64 }, new[] { At(image, 0, 0, 0), At(image, 0, 0, 1), At(image, 0, 0, 2) });
	}

	[Fact]
	public void Read_MissingNonBmpAndUnsupportedFiles_AreNotGood()
	{
		Assert.False(Image_good(Image_ctor((Image*)@new((uint)sizeof(Image)), Str("/nonexistent/none.bmp"))));
		// Eight bytes, too short for the 54 header bytes.
		Assert.False(Image_good(Read(new byte[] { 80, 49, 10, 49, 32, 49, 10, 49 })));
		// Depth 4, then 8 bits with compression 1: both are refused as unsupported.
		Assert.False(Image_good(Read(Bmp(2, 1, 4, 0, new byte[64], new byte[4]))));
		Assert.False(Image_good(Read(Bmp(1, 1, 8, 1, new byte[1024], new byte[4]))));
		// truncated pixels; dimensions whose pixel count overflows int
		Assert.False(Image_good(Read(Bmp(4, 2, 8, 0, new byte[1024], new byte[5]))));
		// Four 8-bit pixels fill 4 bytes a row, so two rows need 8 bytes but only 5 follow the
		// palette; 65536 squared times 3 is above int.MaxValue.
		Assert.False(Image_good(Read(Bmp(65536, 65536, 24, 0, new byte[0], new byte[12]))));
	}

	[Fact]
	public void Stream_GetAtEndOfFile_SetsEof()
	{
		std.basic_ifstream stream;
		std.basic_ifstream* fp = ifstream_ctor(&stream, Str(Temp(new byte[] { 7 })), 32);
		Assert.Equal(7, istream_get((std.basic_istream*)fp));
		Assert.False(ios_base_eof((std.ios_base*)ios_vbase(fp)));
		// Reading past the last byte gives -1 and sets eof.
		Assert.Equal(-1, istream_get((std.basic_istream*)fp));
		Assert.True(ios_base_eof((std.ios_base*)ios_vbase(fp)));
		ifstream_vbase_dtor(fp);
	}

	[Fact]
	public void Interpolate_NearestRoundsToAPixel_BilinearAveragesBetweenCentres()
	{
		Image* image = Make(2, 2, 1, 0);
		setPixel(image, 0, 0, 0, 0.2);
		setPixel(image, 1, 0, 0, 0.6);
		// Nearest picks the closer pixel: x 0.6 gives pixel 1 (0.6) and x 0.4 gives pixel 0 (0.2).
		// For bilinear, x 1.5 gives pixel 1's value, and x 1.0, halfway between 0.5 and 1.5,
		// averages the two pixels to 0.4.
		Assert.Equal(0.6, nearestInterpolate(image, 0.6, 0.2, 0), 2);
		Assert.Equal(0.2, nearestInterpolate(image, 0.4, 0.2, 0), 2);
		Assert.Equal(0.6, bilinearInterpolate(image, 1.5, 0.5, 0), 2);
		Assert.Equal(0.4, bilinearInterpolate(image, 1.0, 0.5, 0), 2);
	}

	[Fact]
	public void Draw_HLineAndCircle_SetEveryChannelFromThePixel()
	{
		double* p = stackalloc double[] { 1.0, 0.5, 0.2 };
		Image* image = Make(7, 7, 3, 0);
		drawHLine(image, 1, 1, 3, (Pixel*)p);
		// Each set pixel takes all three channels: 1.0 gives 255, 0.5 gives 127 and 0.2 gives 51.
		Assert.Equal(new[] { 0, 255, 255, 0 }, new[] { At(image, 0, 1, 0), At(image, 1, 1, 0), At(image, 3, 1, 0), At(image, 4, 1, 0) });
		Assert.Equal(127, At(image, 2, 1, 1));
		drawHLine(image, 2, 1, 7, (Pixel*)p);
		Assert.Equal(0, At(image, 1, 2, 0));
		drawCircle(image, 3, 4, 2, (Pixel*)p);
		// Radius 2 around (3, 4) reaches (3, 6) and (5, 4) but not the corner (1, 6).
		Assert.Equal(51, At(image, 3, 6, 2));
		Assert.Equal(255, At(image, 5, 4, 0));
		Assert.Equal(0, At(image, 1, 6, 0));
	}

	[Fact]
	public void Matrix4_CopyAssignAndElementAccess()
	{
		Matrix4 a, b, c;
		Matrix4_ctor(&a);
		*Matrix4_at(&a, 1, 2) = 5;
		*Matrix4_at(&a, 3, 0) = 7;
		// Setting (1, 2) leaves (2, 1) at 0.
		Assert.Equal(0, Matrix4_get(&a, 2, 1));
		Matrix4_ctor(&b, &a);
		Matrix4_ctor(&c);
		Matrix4_assign(&c, &a);
		*Matrix4_at(&a, 1, 2) = 1;
		// a changed after b was copied and c assigned; both keep 5, so each holds its own 16
		// doubles.
		Assert.Equal(5, Matrix4_get_const(&b, 1, 2));
		Assert.Equal(5, Matrix4_get(&c, 1, 2));
		Assert.Equal(7, Matrix4_get(&c, 3, 0));
	}

	[Fact]
	public void Vectors_CopyAndAssign_IntoStorageOfTheirOwn()
	{
		int* data = stackalloc int[] { 1, 2, 3 };
		IntVector v, copy, other;
		*(int*)&v = 3; *(int**)((byte*)&v + 4) = data;
		*(int*)&other = 0; *(int**)((byte*)&other + 4) = null;
		IntVector_ctor(&copy, &v);
		IntVector_assign(&other, &v);
		// Changing the source after copying shows that copy and other own their arrays.
		data[1] = 9;
		Assert.Equal(3, *(int*)&copy);
		Assert.Equal(2, *IntArray_at((IntArray*)&copy, 1));
		Assert.Equal(3, *IntArray_at((IntArray*)&other, 2));
		double* values = stackalloc double[] { 0.5, 1.5 };
		DoubleVector d, e;
		*(int*)&d = 2; *(double**)((byte*)&d + 4) = values;
		*(int*)&e = 0; *(double**)((byte*)&e + 4) = null;
		DoubleVector_assign(&e, &d);
		values[0] = 4;
		Assert.Equal(2, *(int*)&e);
		Assert.Equal(0.5, *DoubleArray_at((DoubleArray*)&e, 0));
		Assert.Equal(1.5, *DoubleArray_at((DoubleArray*)&e, 1));
	}

	[Fact]
	public void Pixels_OutsideTheImageOrRange_AreLeftAlone_AndGoodNeedsAWholeImage()
	{
		Image* image = Make(2, 2, 3, 0.5);
		// Coordinates outside the 2 by 2 image, a channel past the third, and values outside 0..1
		// are all ignored, so (0, 0) keeps 0.5, level 127.
		setPixel(image, 2, 0, 0, 1);
		setPixel(image, 0, -1, 0, 1);
		setPixel(image, 0, 0, 3, 1);
		setPixel(image, 0, 0, 0, 1.5);
		setPixel(image, 0, 0, 1, -0.1);
		Assert.Equal(127, At(image, 0, 0, 0));
		Assert.Equal(127, At(image, 0, 0, 1));
		// Reads outside the image give 0.
		Assert.Equal(0.0, getPixel(image, 0, 2, 0));
		Assert.Equal(0.0, getPixel(image, 0, 0, 3));
		Assert.True(Image_good(image));
		// Not good: two channels, 9 bits, zero width, and the constructor with no size.
		Assert.False(Image_good(Make(2, 2, 2, 0)));
		Assert.False(Image_good(Image_ctor((Image*)@new((uint)sizeof(Image)), 2, 2, 3, 9)));
		Assert.False(Image_good(Image_ctor((Image*)@new((uint)sizeof(Image)), 0, 2, 3)));
		Assert.False(Image_good(Image_ctor((Image*)@new((uint)sizeof(Image)))));
	}
}
