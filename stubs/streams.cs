// Replacement of the parts of MSVC's C++ standard library that src/soln.cs calls and does not hold: streams over the C library's FILE,
// the console streams, string_assign, and the members that only MSVC's 32-bit internals call, in their smallest real form.
// A stream keeps the offset of its ios block at 0 (where MSVC keeps its vbptr); the ios block keeps its C FILE as its buffer at +40.
using System;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf* __acrt_iob_func(uint index);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern int isspace(int ch);

	public static int _Filebuf_Stinit = 0;
	public static int _BADOFF = -1;
	public static long _Fpz = 0;
	public static int _Fpos_Stinit = 0;

	public static unsafe std.basic_istream* cin = (std.basic_istream*)ios_ctor(@new(64), 8, __acrt_iob_func(0));
	public static unsafe std.basic_ostream* cout = (std.basic_ostream*)ios_ctor(@new(64), 8, __acrt_iob_func(1));
	public static unsafe std.basic_ostream* cerr = (std.basic_ostream*)ios_ctor(@new(64), 8, __acrt_iob_func(2));

	// makes a stream at self whose ios block, _Off bytes in, reads or writes _File
	public static unsafe void* ios_ctor(void* self, int _Off, _iobuf* _File)
	{
		(*((int*)self)) = _Off;
		std.basic_ios* ios = (std.basic_ios*)(((nint)self) + _Off);
		(*((int*)(((nint)ios) + 4))) = 0;
		(*((int*)(((nint)ios) + 12))) = 0;
		(*((int*)(((nint)ios) + 20))) = 0;
		(*((_iobuf**)(((nint)ios) + 40))) = _File;
		(*((sbyte*)(((nint)ios) + 48))) = 32;
		ios_clear(ios, 0, false);
		return (self);
	}

	public static unsafe std.basic_ios* ios_vbase(void* self)
	{
		return ((std.basic_ios*)(((nint)self) + (*((int*)self))));
	}

	public static unsafe std.basic_ifstream* ifstream_ctor(std.basic_ifstream* self, sbyte* _Filename, int _Mode)
	{
		ios_ctor(self, 104, _Fiopen(_Filename, (_Mode | 1)));
		if ((ios_rdbuf(ios_vbase(self)) == null)) {
			ios_setstate(ios_vbase(self), 2, false);
		}
		return (self);
	}

	public static unsafe std.basic_ofstream* ofstream_ctor(std.basic_ofstream* self, sbyte* _Filename, int _Mode)
	{
		ios_ctor(self, 100, _Fiopen(_Filename, (_Mode | 2)));
		if ((ios_rdbuf(ios_vbase(self)) == null)) {
			ios_setstate(ios_vbase(self), 2, false);
		}
		return (self);
	}

	// self is the file stream's ios block, as ifstream_vbase_dtor hands it on
	public static unsafe void ifstream_dtor(std.basic_ifstream* self)
	{
		_iobuf* file = (*((_iobuf**)(((nint)self) + 40)));
		if ((file != null)) {
			fclose(file);
			(*((void**)(((nint)self) + 40))) = null;
		}
	}

	public static unsafe void ofstream_dtor(std.basic_ofstream* self)
	{
		ifstream_dtor((std.basic_ifstream*)self);
	}

	public static unsafe void ios_dtor(std.basic_ios* self)
	{
	}

	public static unsafe int streambuf_sbumpc(std.basic_streambuf* self)
	{
		return (fgetc((_iobuf*)self));
	}

	public static unsafe int streambuf_sgetc(std.basic_streambuf* self)
	{
		return (ungetc(fgetc((_iobuf*)self), (_iobuf*)self));
	}

	public static unsafe int istream_get(std.basic_istream* self)
	{
		std.basic_ios* ios = ios_vbase(self);
		int meta = streambuf_sbumpc(ios_rdbuf(ios));
		if ((meta == (-1))) {
			ios_setstate(ios, 3, false);
		}
		return (meta);
	}

	// reads a word of at most _Count - 1 characters into _Str, skipping white space before it
	public static unsafe std.basic_istream* istream_extract(std.basic_istream* self, sbyte* _Str, int _Count)
	{
		std.basic_ios* ios = ios_vbase(self);
		std.basic_streambuf* buffer = ios_rdbuf(ios);
		int meta = streambuf_sgetc(buffer);
		while (((meta != (-1)) && (isspace(meta) != 0))) {
			meta = streambuf_snextc(buffer);
		}
		int length = 0;
		while (((meta != (-1)) && (isspace(meta) == 0) && (length < (_Count - 1)))) {
			_Str[length] = ((sbyte)meta);
			length = (length + 1);
			meta = streambuf_snextc(buffer);
		}
		_Str[length] = 0;
		// Only an empty word sets failbit, and eofbit is set only in that case too; the standard
		// extractor also sets eofbit when the end of input stops a word it has read.
		if ((length == 0)) {
			ios_setstate(ios, ((meta == (-1)) ? 3 : 2), false);
		}
		return (self);
	}

	/// <summary>
	/// Reads a whole word and converts it with _Stod, failing if any character is left over. So
	/// 1.5x fails here, whereas the standard extractor takes 1.5 and leaves x in the stream.
	/// </summary>
	public static unsafe std.basic_istream* istream_extract(std.basic_istream* self, double* _Val)
	{
		sbyte* word = stackalloc sbyte[64];
		sbyte* end;
		istream_extract(self, word, 64);
		double value = _Stod(word, &end, 0);
		if (((end == word) || ((*end) != 0))) {
			ios_setstate(ios_vbase(self), 2, false);
		}
		else {
			(*_Val) = value;
		}
		return (self);
	}

	public static unsafe std.basic_ostream* ostream_put(std.basic_ostream* self, sbyte _Ch)
	{
		std.basic_ios* ios = ios_vbase(self);
		if ((fputc(((byte)_Ch), (_iobuf*)ios_rdbuf(ios)) == (-1))) {
			ios_setstate(ios, 4, false);
		}
		return (self);
	}

	public static unsafe std.basic_ostream* ostream_flush(std.basic_ostream* self)
	{
		std.basic_ios* ios = ios_vbase(self);
		if ((fflush((_iobuf*)ios_rdbuf(ios)) != 0)) {
			ios_setstate(ios, 4, false);
		}
		return (self);
	}

	public static unsafe std.basic_ostream* ostream_insert(std.basic_ostream* _Ostr, sbyte* _Val)
	{
		// Unlike the standard inserter, this one pads nothing to the stream's width.
		return (ostream_insert(_Ostr, new ReadOnlySpan<byte>(_Val, ((int)strlen(_Val)))));
	}

	// also takes a C# literal, "text"u8
	public static unsafe std.basic_ostream* ostream_insert(std.basic_ostream* _Ostr, ReadOnlySpan<byte> _Val)
	{
		std.basic_ios* ios = ios_vbase(_Ostr);
		fixed (byte* text = _Val) {
			if ((fwrite(text, 1, ((uint)_Val.Length), (_iobuf*)ios_rdbuf(ios)) != ((uint)_Val.Length))) {
				ios_setstate(ios, 4, false);
			}
		}
		return (_Ostr);
	}

	public static unsafe std.basic_string* string_assign(std.basic_string* self, sbyte* _Ptr, uint _Count)
	{
		sbyte* old = null;
		if ((((uint)(*((int*)(((nint)self) + 24)))) < _Count)) {
			if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
				old = (*((sbyte**)(((nint)self) + 4)));
			}
			(*((void**)(((nint)self) + 4))) = @new((_Count + 1));
			(*((int*)(((nint)self) + 24))) = ((int)_Count);
		}
		sbyte* ptr = string_Myptr(self);
		memmove(ptr, _Ptr, _Count);
		(*(ptr + _Count)) = 0;
		(*((int*)(((nint)self) + 20))) = ((int)_Count);
		if ((old != null)) {
			delete(old);
		}
		return (self);
	}

	public static unsafe std.basic_string* string_assign(std.basic_string* self, std.basic_string* _Right, uint _Roff, uint _Count)
	{
		uint size = string_size(_Right);
		if ((size < _Roff)) {
			_String_base_Xran((std._String_base*)self);
		}
		if (((size - _Roff) < _Count)) {
			_Count = (size - _Roff);
		}
		return (string_assign(self, (string_Myptr(_Right) + _Roff), _Count));
	}

	public static unsafe std.basic_string* string_assign(std.basic_string* self, uint _Count, sbyte _Ch)
	{
		if ((((uint)(*((int*)(((nint)self) + 24)))) < _Count)) {
			string_Tidy(self, true);
			(*((void**)(((nint)self) + 4))) = @new((_Count + 1));
			(*((int*)(((nint)self) + 24))) = ((int)_Count);
		}
		sbyte* ptr = string_Myptr(self);
		for (uint i = 0; (i < _Count); i = (i + 1)) {
			(*(ptr + i)) = _Ch;
		}
		(*(ptr + _Count)) = 0;
		(*((int*)(((nint)self) + 20))) = ((int)_Count);
		return (self);
	}

	// facets: the reference count at +4
	public static unsafe std.num_get* num_get_ctor(std.num_get* self, uint _Refs)
	{
		(*((int*)(((nint)self) + 4))) = ((int)_Refs);
		return (self);
	}

	public static unsafe std.num_put* num_put_ctor(std.num_put* self, uint _Refs)
	{
		(*((int*)(((nint)self) + 4))) = ((int)_Refs);
		return (self);
	}

	public static unsafe std.codecvt* codecvt_ctor(std.codecvt* self, uint _Refs)
	{
		(*((int*)(((nint)self) + 4))) = ((int)_Refs);
		return (self);
	}

	// no table of its own: ctype_Tidy frees nothing
	public static unsafe std.ctype* ctype_ctor(std.ctype* self, nint _Table, [MarshalAs(UnmanagedType.U1)] bool _Deletetable, uint _Refs)
	{
		(*((int*)(((nint)self) + 4))) = ((int)_Refs);
		(*((int*)(((nint)self) + 20))) = 0;
		return (self);
	}

	public static unsafe void _Locimp_Incref(std.locale._Locimp* self)
	{
		(*((int*)(((nint)self) + 4))) = ((*((int*)(((nint)self) + 4))) + 1);
	}

	public static unsafe std.codecvt* use_facet_codecvt(std.locale* _Loc)
	{
		std.locale.facet* facet = null;
		codecvt_Getcat(&facet);
		return ((std.codecvt*)facet);
	}

	public static unsafe void filebuf_Initcvt(std.basic_filebuf* self, std.codecvt* _Newpcvt)
	{
		if (codecvt_do_always_noconv((std.codecvt_base*)_Newpcvt)) {
			(*((void**)(((nint)self) + 60))) = null;
		}
		else {
			(*((std.codecvt**)(((nint)self) + 60))) = _Newpcvt;
			streambuf_Init((std.basic_streambuf*)self);
		}
	}

	// with no converter there is nothing to unshift
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool filebuf_Endwrite(std.basic_filebuf* self)
	{
		return true;
	}

	public static unsafe void streambuf_Init(std.basic_streambuf* self)
	{
		streambuf_Init(self, (sbyte**)(((nint)self) + 8), (sbyte**)(((nint)self) + 24), (int*)(((nint)self) + 40), (sbyte**)(((nint)self) + 12), (sbyte**)(((nint)self) + 28), (int*)(((nint)self) + 44));
	}

	/// <summary>
	/// Throws InvalidOperationException where MSVC throws std::length_error.
	/// </summary>
	public static unsafe void vector_uint_Xlen(std.vector_uint* self)
	{
		throw new InvalidOperationException("vector<T> too long");
	}

	public static unsafe void vector_IntVector_Xlen(std.vector_IntVector* self)
	{
		throw new InvalidOperationException("vector<T> too long");
	}

	public static unsafe void _Uninit_fill_n(IntVector* _First, uint _Count, IntVector* _Val, std.allocator_IntVector* _Al, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (; (0 < _Count); _Count = (_Count - 1)) {
			allocator_IntVector_construct(_Al, _First, _Val);
			_First = (_First + 1);
		}
	}

	public static unsafe uint* _Uninit_copy(std.uint_const_iterator _First, std.uint_const_iterator _Last, uint* _Dest, std.allocator_uint* _Al, std._Nonscalar_ptr_iterator_tag tag)
	{
		while (uint_const_iterator_not_equal(&_First, &_Last)) {
			allocator_uint_construct(_Al, _Dest, uint_const_iterator_deref(&_First));
			uint_const_iterator_inc(&_First);
			_Dest = (_Dest + 1);
		}
		return (_Dest);
	}

	public static unsafe void _Destroy_range(IntVector* _First, IntVector* _Last, std.allocator_IntVector* _Al, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (; (_First != _Last); _First = (_First + 1)) {
			delete_array((*((void**)(((nint)_First) + 4))));
		}
	}
}
