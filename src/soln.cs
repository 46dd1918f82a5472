/*
 * Implements, over raw native memory, a small image toolkit drawn with OpenGL and GLUT, together
 * with hand-written versions of the C++ runtime pieces it relies on: strings, iostream state,
 * stream buffers, locale facets, vectors and small matrices. It also binds the native C runtime,
 * OpenGL, GLU and GLUT entry points it calls. Every object is reached through a pointer and fixed
 * byte offsets, and the pointer fields are stored and compared as 4-byte ints, so the layouts
 * assume 32-bit pointers. Each object must be built by its *_ctor (or Init/Buy) before any
 * accessor runs, and released by its *_dtor, Tidy or scalar-deleting destructor. The image
 * operations (ip_grey, ip_noisify, ip_edge_detect, warp_emboss) read a source Image through
 * getPixel/getPixelFast and return a new heap Image created with @new and Image_ctor, which the
 * caller must destroy and delete. The GLUT callbacks reshape, unreshape and keyboard_func drive
 * the window.
 */
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
	/// <summary>
	/// Each binding resolves a native function by name from the named shared library;
	/// SuppressUnmanagedCodeSecurity skips the per-call security stack walk that P/Invoke would
	/// otherwise do.
	/// </summary>
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strlen(sbyte* str);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* memmove(void* dest, void* src, uint count);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern _Ctypevec _Getctype();
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Lockit_dtor(std._Lockit* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Lockit* _Lockit_ctor(std._Lockit* self, int kind);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* ptr);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete_array(void* ptr);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void* ptr);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ios_base_clear(std.ios_base* self, int state, bool reraise);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Mutex_lock(std._Mutex* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Mutex_unlock(std._Mutex* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(uint size);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Locinfo_dtor(std._Locinfo* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Locinfo* _Locinfo_ctor(std._Locinfo* self, sbyte* name);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _Tolower(int ch, _Ctypevec* ctype);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _Toupper(int ch, _Ctypevec* ctype);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void facet_register(std.locale.facet* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe bad_cast* bad_cast_ctor(bad_cast* self, sbyte* message);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale.facet* locale_getfacet(std.locale* self, uint id);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* state, int rethrow);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* state);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int flags, void* handler);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool uncaught_exception();
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _String_base_Xlen(std._String_base* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void exception_dtor(exception* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _String_base_Xran(std._String_base* self);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern void exit(int status);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutPostRedisplay();
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int atoi(sbyte* str);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* memchr(void* buffer, int ch, uint count);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe lconv* localeconv();
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern _Cvtvec _Getcvt();
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* new_array(uint size);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe float _Stof(sbyte* str, sbyte** end, int exponent);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int* _errno();
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern int isdigit(int ch);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe double _Stod(sbyte* str, sbyte** end, int exponent);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe double _Stold(sbyte* str, sbyte** end, int exponent);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception* exception_ctor(exception* self, exception* other);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutAttachMenu(int button);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glutAddSubMenu(sbyte* label, int menu);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glutAddMenuEntry(sbyte* label, int value);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strcspn(sbyte* str, sbyte* reject);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strtoul(sbyte* str, sbyte** end, int radix);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strtol(sbyte* str, sbyte** end, int radix);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe long _strtoi64(sbyte* str, sbyte** end, int radix);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong _strtoui64(sbyte* str, sbyte** end, int radix);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ios_base_dtor(std.ios_base* self);
	[DllImport("libm.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern double floor(double value);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glReadPixels(int x, int y, int width, int height, uint format, uint type, void* pixels);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glPixelStorei(uint name, int param);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glDrawPixels(int width, int height, uint format, uint type, void* pixels);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glTexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, void* pixels);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Mutex_dtor(std._Mutex* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ios_base_Addstd(std.ios_base* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ios_base_Init(std.ios_base* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale* locale_ctor(std.locale* self);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std._Mutex* _Mutex_ctor(std._Mutex* self);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int setvbuf(_iobuf* stream, sbyte* buffer, int mode, uint size);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fflush(_iobuf* stream);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ungetc(int ch, _iobuf* stream);
	[DllImport("libm.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern double ceil(double value);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fgetc(_iobuf* stream);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint fwrite(void* buffer, uint size, uint count, _iobuf* stream);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fputc(int ch, _iobuf* stream);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fgetpos(_iobuf* stream, long* position);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fseek(_iobuf* stream, int offset, int origin);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fsetpos(_iobuf* stream, long* position);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fclose(_iobuf* stream);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _Locimp_Addfac(std.locale._Locimp* self, std.locale.facet* facet, uint id);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale._Locimp* _Locimp_ctor(std.locale._Locimp* self, std.locale._Locimp* other);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf* _Fiopen(sbyte* filename, int mode);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int unlink(sbyte* filename);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* strncat(sbyte* dest, sbyte* src, uint count);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* strncpy(sbyte* dest, sbyte* src, uint count);
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strncmp(sbyte* first, sbyte* second, uint count);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern int rand();
	[DllImport("libGLU.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void gluOrtho2D(double left, double right, double bottom, double top);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glLoadIdentity();
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glMatrixMode(uint mode);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glViewport(int x, int y, int width, int height);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutReshapeWindow(int width, int height);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutSwapBuffers();
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glClear(uint mask);
	[DllImport("libGLU.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe byte* gluErrorString(uint error);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern uint glGetError();
	[DllImport("libc.so.6"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int time(int* timer);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern void srand(uint seed);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutMainLoop();
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glDisable(uint cap);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glClearColor(float red, float green, float blue, float alpha);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutInitWindowSize(int width, int height);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutInitWindowPosition(int x, int y);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutInitDisplayMode(uint mode);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glVertex4f(float x, float y, float z, float w);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception* exception_ctor(exception* self);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glPopMatrix();
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutSolidCone(double radius, double height, int slices, int stacks);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glTranslatef(float x, float y, float z);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glColor3f(float red, float green, float blue);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glOrtho(double left, double right, double bottom, double top, double near, double far);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glPushMatrix();
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glShadeModel(uint mode);
	[DllImport("libGL.so.1"), SuppressUnmanagedCodeSecurity]
	public static extern void glEnable(uint cap);
	[DllImport("msvcrt"), SuppressUnmanagedCodeSecurity]
	public static extern uint _mainCRTStartup();

	public static unsafe void char_traits_assign(sbyte* _Left, sbyte* _Right)
	{
		(*_Left) = (*_Right);
	}

	public static unsafe uint char_traits_length(sbyte* _First)
	{
		return strlen(_First);
	}

	public static unsafe sbyte* char_traits_move(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		return ((sbyte*)memmove(_First1, _First2, _Count));
	}

	public static unsafe sbyte char_traits_to_char_type(int* _Meta)
	{
		return ((sbyte)(*_Meta));
	}

	public static unsafe int char_traits_to_int_type(sbyte* _Ch)
	{
		// Casting through byte maps characters 128..255 to 128..255 rather than to negative
		// values, so no real character can equal the end-of-stream value -1.
		return ((byte)(*_Ch));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool char_traits_eq_int_type(int* _Left, int* _Right)
	{
		return ((*_Left) == (*_Right));
	}

	public static int char_traits_eof()
	{
		// -1 is the end-of-stream marker that streambuf_snextc, the istreambuf iterator and the
		// default streambuf virtuals below all use.
		return -1;
	}

	public static unsafe std._Container_base* _Container_base_ctor(std._Container_base* self, std._Container_base* other)
	{
		return (self);
	}

	public static unsafe sbyte* runtime_error_what(std.runtime_error* self)
	{
		// The message is a basic_string stored 12 bytes into the exception object; string_c_str
		// returns its text whether it sits in the inline buffer or on the heap.
		return (string_c_str((std.basic_string*)(((nint)self) + 12)));
	}

	public static unsafe std._Timevec* _Timevec_ctor(std._Timevec* self, std._Timevec* _Right)
	{
		(*((int*)self)) = (*((int*)_Right));
		(*((int*)_Right)) = 0;
		return (self);
	}

	public static unsafe std._Timevec* _Timevec_assign(std._Timevec* self, std._Timevec* _Right)
	{
		(*((int*)self)) = (*((int*)_Right));
		(*((int*)_Right)) = 0;
		return (self);
	}

	public static unsafe std.locale.id* locale_id_ctor(std.locale.id* self, uint _Val)
	{
		(*((int*)self)) = ((int)_Val);
		return (self);
	}

	public static unsafe std.locale* locale_ctor(std.locale* self, std.locale* _Right)
	{
		// The copy shares the source's implementation object rather than cloning it; the reference
		// count is raised so that each locale can release its own reference.
		std.locale._Locimp* impl = (*((std.locale._Locimp**)_Right));
		(*((std.locale._Locimp**)self)) = impl;
		_Locimp_Incref(impl);
		return (self);
	}

	public static unsafe uint ctype_Getcat(std.locale.facet** _Ppf)
	{
		// The facet is created lazily, only when the caller passes a slot that is still empty; a
		// filled slot or a null slot pointer is left untouched and only the category value is
		// returned.
		if (((_Ppf != null) && ((*_Ppf) == null))) {
			void* memory = @new(24);
			bool constructed = false;
			std.ctype* facet;
			// If ctype_ctor throws, constructed stays false and the finally block frees the
			// 24-byte block, so a failed construction leaves no allocation behind; if @new
			// returned null the slot is set to null.
			try {
				if ((memory != null)) {
					facet = ctype_ctor((std.ctype*)memory, 0, false, 0);
				}
				else {
					facet = null;
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete(memory);
				}
			}
			(*_Ppf) = (std.locale.facet*)facet;
		}
		return (2);
	}

	public static unsafe void ctype_Tidy(std.ctype* self)
	{
		// The int at offset 20 records who owns the table pointer at offset 16: positive means it
		// came from malloc and is released with free, negative means an array new and
		// delete_array, and zero means the table is not owned and is left alone.
		int tableMode = (*((int*)(((nint)self) + 20)));
		if ((0 < tableMode)) {
			free((*((void**)(((nint)self) + 16))));
		}
		else if ((tableMode < 0)) {
			delete_array((*((void**)(((nint)self) + 16))));
		}
	}

	public static unsafe sbyte ctype_do_tolower(std.ctype* self, sbyte _Ch)
	{
		// The conversion table lives 8 bytes into the facet; the byte cast keeps characters above
		// 127 from reaching _Tolower as negative values.
		return ((sbyte)_Tolower(((byte)_Ch), (_Ctypevec*)(((nint)self) + 8)));
	}

	public static unsafe sbyte* ctype_do_tolower(std.ctype* self, sbyte* _First, sbyte* _Last)
	{
		// Converts the range in place and returns the advanced pointer, which equals _Last; an
		// empty range returns _First unchanged without touching the table.
		if ((_First != _Last)) {
			_Ctypevec* ctype = (_Ctypevec*)(((nint)self) + 8);
			do {
				(*_First) = ((sbyte)_Tolower(((byte)(*_First)), ctype));
				_First = (_First + 1);
			} while ((_First != _Last));
		}
		return (_First);
	}

	public static unsafe sbyte ctype_do_toupper(std.ctype* self, sbyte _Ch)
	{
		return ((sbyte)_Toupper(((byte)_Ch), (_Ctypevec*)(((nint)self) + 8)));
	}

	public static unsafe sbyte* ctype_do_toupper(std.ctype* self, sbyte* _First, sbyte* _Last)
	{
		if ((_First != _Last)) {
			_Ctypevec* ctype = (_Ctypevec*)(((nint)self) + 8);
			do {
				(*_First) = ((sbyte)_Toupper(((byte)(*_First)), ctype));
				_First = (_First + 1);
			} while ((_First != _Last));
		}
		return (_First);
	}

	public static unsafe sbyte ctype_do_widen(std.ctype* self, sbyte _Byte)
	{
		// Widening and narrowing are identity mappings for single-byte characters, and do_narrow
		// ignores the default character because every value is representable.
		return (_Byte);
	}

	public static unsafe sbyte ctype_do_narrow(std.ctype* self, sbyte _Ch, sbyte _Dflt)
	{
		return (_Ch);
	}

	public static unsafe int ios_base_rdstate(std.ios_base* self)
	{
		// ios_base layout used here: the state bits at offset 4, the format flags at offset 12 and
		// the field width at offset 20.
		return (*((int*)(((nint)self) + 4)));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ios_base_good(std.ios_base* self)
	{
		return ((*((int*)(((nint)self) + 4))) == 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ios_base_fail(std.ios_base* self)
	{
		// Mask 6 tests state bits 2 and 4 together, so a stream with only bit 1 set (the
		// end-of-file bit tested by ios_base_eof) still reports not failed.
		return (((*((int*)(((nint)self) + 4))) & 6) != 0);
	}

	public static unsafe int ios_base_flags(std.ios_base* self)
	{
		return (*((int*)(((nint)self) + 12)));
	}

	public static unsafe int ios_base_width(std.ios_base* self)
	{
		return (*((int*)(((nint)self) + 20)));
	}

	public static unsafe int ios_base_width(std.ios_base* self, int _Newwidth)
	{
		// Returns the previous width so the caller can restore it later.
		int oldWidth = (*((int*)(((nint)self) + 20)));
		(*((int*)(((nint)self) + 20))) = _Newwidth;
		return oldWidth;
	}

	public static unsafe std.basic_ostream* endl(std.basic_ostream* _Ostr)
	{
		// Writes character 10 (newline) and then flushes, which is what separates endl from the
		// flush manipulator below.
		ostream_put(_Ostr, 10);
		ostream_flush(_Ostr);
		return (_Ostr);
	}

	public static unsafe std.basic_ostream* flush(std.basic_ostream* _Ostr)
	{
		ostream_flush(_Ostr);
		return (_Ostr);
	}

	public static unsafe int Image_getWidth(Image* self)
	{
		// Image header layout: width at offset 0, height at 4, channel count at 8, bits per sample
		// at 12, an int at 16, and the pixel buffer pointer at 20.
		return (*((int*)(self)));
	}

	public static unsafe int Image_getHeight(Image* self)
	{
		return (*((int*)(((nint)self) + 4)));
	}

	public static unsafe int Image_getChannels(Image* self)
	{
		return (*((int*)(((nint)self) + 8)));
	}

	public static unsafe int Image_getBits(Image* self)
	{
		return (*((int*)(((nint)self) + 12)));
	}

	public static unsafe void* Image_scalar_deleting_dtor(Image* self, uint flags)
	{
		Image_dtor(self);
		// Bit 1 of flags selects whether the memory itself is freed; with the bit clear only the
		// pixel buffer is released, which suits objects that sit inside memory the caller still
		// owns.
		if (((flags & 1) != 0)) {
			delete(self);
		}
		return (self);
	}

	public static void keyboard_func(byte key, int x, int y)
	{
		// Keys 72 and 104 are 'H' and 'h', which open the help menu; 81 and 113 are 'Q' and 'q',
		// which end the process with status 0; every other key and the mouse position are ignored.
		switch (key)
		{
			case 72:
			case 104:
				{
					menu_help();
					break;
				}

			case 81:
			case 113:
				{
					exit(0);
					break;
				}

			default:
				break;
		}
	}

	public static unsafe std.basic_string* string_ctor(std.basic_string* self, std.basic_string* _Right)
	{
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
		// Position 0 with count uint.MaxValue asks string_assign for everything from the start of
		// _Right, however long it is.
		string_assign(self, _Right, 0, (uint.MaxValue));
		return (self);
	}

	public static unsafe void string_dtor(std.basic_string* self)
	{
		// A capacity of 16 or more means the characters live on the heap; smaller strings use the
		// inline buffer, which must not be passed to delete.
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			delete((*((void**)(((nint)self) + 4))));
		}
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
	}

	public static unsafe uint string_size(std.basic_string* self)
	{
		return ((uint)(*((int*)(((nint)self) + 20))));
	}

	public static unsafe void ios_setstate(std.basic_ios* self, int _State, [MarshalAs(UnmanagedType.U1)] bool _Except)
	{
		// A zero _State changes nothing; otherwise the new bits are ORed into the current ones, so
		// setstate can only add bits.
		if ((_State != 0)) {
			int state;
			int newState = ((*((int*)(((nint)self) + 4))) | _State);
			// A stream whose buffer pointer at offset 40 is null also gets bit 4, matching
			// ios_clear and ios_init.
			if (((*((void**)(((nint)self) + 40))) == null)) {
				state = (newState | 4);
			}
			else {
				state = newState;
			}
			ios_base_clear((std.ios_base*)self, state, _Except);
		}
	}

	public static unsafe std.basic_streambuf* ios_rdbuf(std.basic_ios* self)
	{
		return (*((std.basic_streambuf**)(((nint)self) + 40)));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool istream_sentry_ok(std.basic_istream.sentry* self)
	{
		return ((*((byte*)(((nint)self) + 4))) != 0);
	}

	public static unsafe int streambuf_snextc(std.basic_streambuf* self)
	{
		int result;
		// Advances past the current character and then peeks the one after it; if the advance
		// already hit end of stream, -1 is returned without peeking.
		if (((-1) == streambuf_sbumpc(self))) {
			result = -1;
		}
		else {
			result = streambuf_sgetc(self);
		}
		return result;
	}

	public static unsafe sbyte* string_c_str(std.basic_string* self)
	{
		sbyte* ptr;
		// Same capacity test as string_dtor: 16 or more reads the heap pointer stored at offset 4,
		// otherwise the inline buffer at offset 4 is itself the text.
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			ptr = (*((sbyte**)(((nint)self) + 4)));
		}
		else {
			ptr = (sbyte*)(((nint)self) + 4);
		}
		return ptr;
	}

	public static unsafe void string_Tidy(std.basic_string* self, [MarshalAs(UnmanagedType.U1)] bool _Built)
	{
		// With _Built false the heap buffer is not freed, which lets a caller that has already
		// moved or released it reset the fields only.
		if ((_Built && (16 <= ((uint)(*((int*)(((nint)self) + 24))))))) {
			delete((*((void**)(((nint)self) + 4))));
		}
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
	}

	public static unsafe std._String_val* _String_val_ctor(std._String_val* self, std.allocator_char* _Al)
	{
		return (self);
	}

	public static unsafe std.allocator_char* allocator_char_ctor(std.allocator_char* self, std.allocator_char* other)
	{
		return (self);
	}

	public static unsafe void ios_clear(std.basic_ios* self, int _State, [MarshalAs(UnmanagedType.U1)] bool _Except)
	{
		int state;
		// Unlike ios_setstate this replaces the state instead of ORing, but a stream without a
		// buffer is still forced to carry bit 4.
		if (((*((void**)(((nint)self) + 40))) == null)) {
			state = (_State | 4);
		}
		else {
			state = _State;
		}
		ios_base_clear((std.ios_base*)self, state, _Except);
	}

	public static unsafe sbyte ios_fill(std.basic_ios* self)
	{
		// The fill character is at offset 48; ios_init sets it to 32, a space.
		return (*((sbyte*)(((nint)self) + 48)));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ostream_sentry_ok(std.basic_ostream.sentry* self)
	{
		return ((*((byte*)(((nint)self) + 4))) != 0);
	}

	public static unsafe void streambuf_Lock(std.basic_streambuf* self)
	{
		// The streambuf's mutex sits 4 bytes into the object; each lock must be paired with
		// streambuf_Unlock on the same buffer.
		_Mutex_lock((std._Mutex*)(((nint)self) + 4));
	}

	public static unsafe std.ostreambuf_iterator* ostreambuf_iterator_ctor(std.ostreambuf_iterator* self, std.basic_streambuf* _Sb)
	{
		(*((sbyte*)(self))) = 0;
		(*((std.basic_streambuf**)(((nint)self) + 4))) = _Sb;
		return (self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ostreambuf_iterator_failed(std.ostreambuf_iterator* self)
	{
		return ((*((byte*)(self))) != 0);
	}

	public static unsafe std.istreambuf_iterator* istreambuf_iterator_ctor(std.istreambuf_iterator* self, std.basic_streambuf* _Sb)
	{
		(*((std.basic_streambuf**)(self))) = _Sb;
		(*((bool*)(((nint)self) + 4))) = (_Sb == null);
		return (self);
	}

	public static unsafe std.basic_string* string_ctor(std.basic_string* self, uint _Count, sbyte _Ch)
	{
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
		// Starts from the empty inline state so string_assign sees a valid object before it writes
		// _Count copies of _Ch.
		string_assign(self, _Count, _Ch);
		return (self);
	}

	public static unsafe sbyte* string_Myptr(std.basic_string* self)
	{
		sbyte* ptr;
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			ptr = (*((sbyte**)(((nint)self) + 4)));
		}
		else {
			ptr = (sbyte*)(((nint)self) + 4);
		}
		return ptr;
	}

	public static unsafe void allocator_char_deallocate(std.allocator_char* self, sbyte* _Ptr, uint _Count)
	{
		// The count is ignored because the storage came from a single @new call and is freed as
		// one block.
		delete(_Ptr);
	}

	public static unsafe std.basic_ostream* ios_tie(std.basic_ios* self)
	{
		return (*((std.basic_ostream**)(((nint)self) + 44)));
	}

	public static unsafe void streambuf_Unlock(std.basic_streambuf* self)
	{
		_Mutex_unlock((std._Mutex*)(((nint)self) + 4));
	}

	public static unsafe sbyte* _Ffmt(sbyte* _Fmt, sbyte _Spec, int _Flags)
	{
		(*_Fmt) = 37;
		sbyte* ptr = (_Fmt + 1);
		if (((_Flags & 32) != 0)) {
			(*ptr) = 43;
			ptr = (ptr + 1);
		}
		if (((_Flags & 16) != 0)) {
			(*ptr) = 35;
			ptr = (ptr + 1);
		}

		(*ptr) = 46;
		ptr = (ptr + 1);
		(*ptr) = 42;
		ptr = (ptr + 1);
		if ((_Spec != 0)) {
			(*ptr) = _Spec;
			ptr = (ptr + 1);
		}

		sbyte conversion;
		// Bits 8192 and 4096 choose the conversion: 8192 alone gives 'f', 4096 alone gives 'e',
		// and neither or both give 'g'. For example, flags 32|8192 with _Spec 'L' produce
		// "%+.*Lf".
		int floatField = (_Flags & 12288);
		if ((floatField == 8192)) {
			conversion = 102;
		}
		else if ((floatField == 4096)) {
			conversion = 101;
		}
		else {
			conversion = 103;
		}
		(*ptr) = conversion;
		(*(ptr + 1)) = 0;
		return (_Fmt);
	}

	public static unsafe sbyte* _Ifmt(sbyte* _Fmt, sbyte* _Spec, int _Flags)
	{
		(*_Fmt) = 37;
		sbyte* ptr = (_Fmt + 1);
		if (((_Flags & 32) != 0)) {
			(*ptr) = 43;
			ptr = (ptr + 1);
		}
		if (((_Flags & 8) != 0)) {
			(*ptr) = 35;
			ptr = (ptr + 1);
		}

		switch ((*_Spec))
		{
			// A 'L' size letter (character 76) is written as the three characters "I64", the
			// msvcrt prefix for 64-bit integers; any other prefix character is copied as given.
			case 76:
				{
					(*ptr) = 73;
					ptr = (ptr + 1);
					(*ptr) = 54;
					ptr = (ptr + 1);
					(*ptr) = 52;
					ptr = (ptr + 1);
					break;
				}

			default:
				{
					(*ptr) = (*_Spec);
					ptr = (ptr + 1);
				}

				break;
		}

		sbyte conversion;
		// Bits 1024 and 2048 choose the base: 1024 alone gives 'o', 2048 alone gives hex, and
		// anything else uses _Spec[1] such as 'd' or 'u'.
		int baseField = (_Flags & 3584);
		if ((baseField == 1024)) {
			conversion = 111;
		}
		else if ((baseField == 2048)) {
			// Shifting flag bit 4 left by 3 lands it on bit 32; inverting and masking gives 32
			// when bit 4 is clear, so 88|32 = 120 gives 'x', and 88 gives 'X' when bit 4 is set.
			// For example, _Spec "ld" with flags 2048 yields "%lx".
			conversion = ((sbyte)(((~(_Flags << 3)) & 32) | 88));
		}
		else {
			conversion = (*(_Spec + 1));
		}
		(*ptr) = conversion;
		(*(ptr + 1)) = 0;
		return (_Fmt);
	}

	public static unsafe sbyte numpunct_do_decimal_point(std.numpunct* self)
	{
		// numpunct layout: grouping string pointer at offset 8, decimal point char at 12,
		// thousands separator at 13, false and true names at 16 and 20.
		return (*((sbyte*)(((nint)self) + 12)));
	}

	public static unsafe sbyte numpunct_do_thousands_sep(std.numpunct* self)
	{
		return (*((sbyte*)(((nint)self) + 13)));
	}

	public static unsafe std.basic_string* numpunct_do_grouping(std.numpunct* self, std.basic_string* result)
	{
		// Builds result as a new string copied from the stored grouping text; the caller's result
		// must be raw memory, as it is not destroyed first.
		string_ctor(result, (*((sbyte**)(((nint)self) + 8))));
		return (result);
	}

	public static unsafe std.basic_string* numpunct_do_falsename(std.numpunct* self, std.basic_string* result)
	{
		sbyte* name = (*((sbyte**)(((nint)self) + 16)));
		(*((int*)(((nint)result) + 24))) = 15;
		(*((int*)(((nint)result) + 20))) = 0;
		(*((sbyte*)(((nint)result) + 4))) = 0;
		uint length = strlen(name);
		string_assign(result, name, length);
		return (result);
	}

	public static unsafe std.basic_string* numpunct_do_truename(std.numpunct* self, std.basic_string* result)
	{
		sbyte* name = (*((sbyte**)(((nint)self) + 20)));
		(*((int*)(((nint)result) + 24))) = 15;
		(*((int*)(((nint)result) + 20))) = 0;
		(*((sbyte*)(((nint)result) + 4))) = 0;
		uint length = strlen(name);
		string_assign(result, name, length);
		return (result);
	}

	public static unsafe std.basic_string* string_ctor(std.basic_string* self, sbyte* _Ptr)
	{
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
		uint length = strlen(_Ptr);
		string_assign(self, _Ptr, length);
		return (self);
	}

	public static unsafe uint string_max_size(std.basic_string* self)
	{
		// One below uint.MaxValue, which is reserved as the "rest of the string" count used by
		// string_ctor.
		return (4294967294);
	}

	public static unsafe void numpunct_Tidy(std.numpunct* self)
	{
		// All three strings are released with delete_array, so they must have come from an array
		// allocation such as _Maklocstr.
		delete_array((*((void**)(((nint)self) + 8))));
		delete_array((*((void**)(((nint)self) + 16))));
		delete_array((*((void**)(((nint)self) + 20))));
	}

	public static unsafe sbyte* allocator_char_allocate(std.allocator_char* self, uint _Count, void* hint)
	{
		return ((sbyte*)@new(_Count));
	}

	public static unsafe uint allocator_char_max_size(std.allocator_char* self)
	{
		return (uint.MaxValue);
	}

	public static unsafe void istreambuf_iterator_Inc(std.istreambuf_iterator* self)
	{
		std.basic_streambuf* buffer = (*((std.basic_streambuf**)self));
		// A successful bump clears byte 4 so the next access peeks again; end of stream or a null
		// buffer nulls the pointer and sets byte 4, which makes the iterator compare equal to an
		// end iterator.
		if (((buffer != null) && ((-1) != streambuf_sbumpc(buffer)))) {
			(*((sbyte*)(((nint)self) + 4))) = 0;
		}
		else {
			(*((void**)self)) = null;
			(*((sbyte*)(((nint)self) + 4))) = 1;
		}
	}

	public static unsafe sbyte istreambuf_iterator_Peek(std.istreambuf_iterator* self)
	{
		std.basic_streambuf* buffer = (*((std.basic_streambuf**)self));
		if ((buffer != null)) {
			// The peeked character is cached in byte 5 and byte 4 marks it valid; at end of stream
			// the buffer pointer is nulled and byte 5 keeps its earlier value.
			int meta = streambuf_sgetc(buffer);
			if (((-1) != meta)) {
				(*((sbyte*)(((nint)self) + 5))) = ((sbyte)meta);
			}
			else {
				(*((void**)self)) = null;
			}
		}

		(*((sbyte*)(((nint)self) + 4))) = 1;
		return (*((sbyte*)(((nint)self) + 5)));
	}

	public static unsafe sbyte* _Allocate(uint _Count, sbyte* type)
	{
		return ((sbyte*)@new(_Count));
	}

	public static unsafe uint num_get_Getcat(std.locale.facet** _Ppf)
	{
		// Same lazy creation as ctype_Getcat, with an 8-byte facet and category value 4;
		// num_put_Getcat below follows the same pattern.
		if (((_Ppf != null) && ((*_Ppf) == null))) {
			void* memory = @new(8);
			bool constructed = false;
			std.num_get* facet;
			try {
				if ((memory != null)) {
					facet = num_get_ctor((std.num_get*)memory, 0);
				}
				else {
					facet = null;
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete(memory);
				}
			}
			(*_Ppf) = (std.locale.facet*)facet;
		}
		return (4);
	}

	public static unsafe uint num_put_Getcat(std.locale.facet** _Ppf)
	{
		if (((_Ppf != null) && ((*_Ppf) == null))) {
			void* memory = @new(8);
			bool constructed = false;
			std.num_put* facet;
			try {
				if ((memory != null)) {
					facet = num_put_ctor((std.num_put*)memory, 0);
				}
				else {
					facet = null;
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete(memory);
				}
			}
			(*_Ppf) = (std.locale.facet*)facet;
		}
		return (4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool istreambuf_iterator_equal(std.istreambuf_iterator* self, std.istreambuf_iterator* _Right)
	{
		// Each side is peeked first if it has no cached value, so an iterator that has just
		// reached end of stream has its buffer nulled before the comparison.
		if (((*((byte*)(((nint)self) + 4))) == 0)) {
			istreambuf_iterator_Peek(self);
		}
		if (((*((byte*)(((nint)_Right) + 4))) == 0)) {
			istreambuf_iterator_Peek(_Right);
		}
		bool equal;
		// Only the at-end state is compared: two iterators are equal when both have a null buffer
		// or both still have one, whichever buffers they point to.
		if (((*((void**)self)) == null)) {
			equal = ((*((void**)_Right)) == null);
		}
		else {
			equal = ((*((void**)_Right)) != null);
		}
		return equal;
	}

	/// <summary>
	/// No locale data is loaded for num_get or num_put; both Init calls leave the facet as
	/// constructed.
	/// </summary>
	public static unsafe void num_get_Init(std.num_get* self, std._Locinfo* _Lobj)
	{
	}

	public static unsafe void num_put_Init(std.num_put* self, std._Locinfo* _Lobj)
	{
	}

	public static unsafe sbyte* _Maklocstr(sbyte* _Ptr, sbyte* type, _Cvtvec* cvt)
	{
		uint remaining;
		sbyte* dest;
		// Copies the text including its terminating NUL into a new array owned by the caller;
		// since _Count is at least 1 the loop runs at least once, and the conversion table is not
		// consulted.
		uint _Count = (strlen(_Ptr) + 1);
		sbyte* result = (sbyte*)(new_array(_Count));
		dest = result;
		if ((0 < _Count)) {
			remaining = _Count;
			do {
				(*dest) = (*_Ptr);
				dest = (dest + 1);
				_Ptr = (_Ptr + 1);
				remaining = (remaining - 1);
			} while ((remaining > 0));
		}
		return (result);
	}

	public static int round(double x)
	{
		// Truncates and then adds one only when the remaining fraction is strictly above 0.5: 2.6
		// gives 3, while 2.5 gives 2.
		int truncated = (int)x;
		if ((x - truncated) > 0.5d)
			return (int)(x + 1.0d);
		return (truncated);
	}

	public static unsafe void drawHLine(Image* dst, int y, int x0, int x1, Pixel* p)
	{
		// Nothing is drawn unless y is a valid row and both ends are non-negative and inside the
		// width; a span that runs off either edge is skipped entirely rather than shortened.
		if (((y >= 0) && (y < (*((int*)(((nint)dst) + 4)))) && (x0 >= 0) && (x1 >= 0))) {
			int width = (*((int*)dst));
			if (((x0 < width) && (x1 < width))) {
				int x = x0;
				// The span is inclusive of both ends and is drawn only when x0 <= x1; reversed
				// ends draw nothing.
				if ((x0 <= x1)) {
					do {
						setPixelFast(dst, x, y, p);
						x = (x + 1);
					} while ((x <= x1));
				}
			}
		}
	}

	public static unsafe void drawCircle(Image* img, int x, int y, int r, Pixel* p)
	{
		// The circle's bounding box is clamped into the image first. For example, in a
		// 100-pixel-wide image a circle at x = 95 with r = 10 spans columns 85 to 105, and right
		// is clamped to 99.
		int left = (x - r);
		int right = (x + r);
		int top = (y - r);
		int bottom = (y + r);
		int maxX = ((*((int*)img)) - 1);
		if ((0 < maxX)) {
			if ((left < 0)) {
				left = 0;
			}
			else if ((left > maxX)) {
				left = maxX;
			}
		}
		else if ((left < maxX)) {
			left = maxX;
		}
		else if ((left > 0)) {
			left = 0;
		}

		if ((0 < maxX)) {
			if ((right < 0)) {
				right = 0;
			}
			else if ((right > maxX)) {
				right = maxX;
			}
		}
		else if ((right < maxX)) {
			right = maxX;
		}
		else if ((right > 0)) {
			right = 0;
		}

		int maxY = ((*((int*)(((nint)img) + 4))) - 1);
		if ((0 < maxY)) {
			if ((top < 0)) {
				top = 0;
			}
			else if ((top > maxY)) {
				top = maxY;
			}
		}
		else if ((top < maxY)) {
			top = maxY;
		}
		else if ((top > 0)) {
			top = 0;
		}

		if ((0 < maxY)) {
			if ((bottom < 0)) {
				bottom = 0;
			}
			else if ((bottom > maxY)) {
				bottom = maxY;
			}
		}
		else if ((bottom < maxY)) {
			bottom = maxY;
		}
		else if ((bottom > 0)) {
			bottom = 0;
		}

		int column = left;
		if ((left <= right)) {
			int dx = (left - x);
			do {
				int row = top;
				if ((top <= bottom)) {
					int dxSquared = (dx * dx);
					int radiusSquared = (r * r);
					int dy = (top - y);
					do {
						// A pixel is filled when its offset from the centre satisfies dx*dx +
						// dy*dy <= r*r, so the circle includes its boundary; for r = 2 the pixel
						// at (2, 0) is drawn but (2, 1) is not.
						if ((((dy * dy) + dxSquared) <= radiusSquared)) {
							setPixelFast(img, column, row, p);
						}
						row = (row + 1);
						dy = (dy + 1);
					} while ((row <= bottom));
				}
				column = (column + 1);
				dx = (dx + 1);
			} while ((column <= right));
		}
	}

	public static unsafe Filter* Filter_ctor(Filter* self)
	{
		(*((int*)(self))) = 0;
		(*((void**)(((nint)self) + 4))) = null;
		return (self);
	}

	public static unsafe Filter* Filter_ctor(Filter* self, int n_)
	{
		(*((int*)(self))) = n_;
		(*((void**)(((nint)self) + 4))) = new_array(((uint)((n_ * n_) << 3))); // new double[n*n]
		return (self);
	}

	public static unsafe void Filter_dtor(Filter* self)
	{
		void* values = (*((void**)(((nint)self) + 4)));
		if ((values != null))
		{
			delete_array(values);
		}
	}

	public static unsafe double* Filter_at_const(Filter* self, int c, int r)
	{
		return (Filter_at(self, c, r));
	}

	public static unsafe double* Filter_at(Filter* self, int c, int r)
	{
		// Weights are stored row by row: element (c, r) is at r*n + c. For example, in a 3x3
		// filter (2, 1) is element 5.
		return ((*((double**)(((nint)self) + 4))) + ((r * (*((int*)(self)))) + c));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool codecvt_do_always_noconv(std.codecvt_base* self)
	{
		// The single-byte codecvt declares that it never converts, with one byte per character and
		// a fixed encoding width of 1.
		return true;
	}

	public static unsafe int codecvt_do_max_length(std.codecvt_base* self)
	{
		return (1);
	}

	public static unsafe int codecvt_do_encoding(std.codecvt_base* self)
	{
		return (1);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ios_base_operator_not(std.ios_base* self)
	{
		return (((*((int*)(((nint)self) + 4))) & 6) != 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ios_base_eof(std.ios_base* self)
	{
		return (((*((int*)(((nint)self) + 4))) & 1) != 0);
	}

	public static unsafe Image* Image_ctor(Image* self)
	{
		(*((int*)(self))) = 0;
		(*((int*)(((nint)self) + 4))) = 0;
		(*((int*)(((nint)self) + 8))) = 0;
		(*((int*)(((nint)self) + 12))) = 0;
		(*((int*)(((nint)self) + 16))) = 0;
		(*((void**)(((nint)self) + 20))) = null;
		return (self);
	}

	public static unsafe Image* Image_ctor(Image* self, sbyte* filename)
	{
		(*((int*)(self))) = 0;
		(*((int*)(((nint)self) + 4))) = 0;
		(*((int*)(((nint)self) + 8))) = 0;
		(*((int*)(((nint)self) + 12))) = 0;
		(*((int*)(((nint)self) + 16))) = 0;
		(*((void**)(((nint)self) + 20))) = null;
		// Starts from the empty state so that if Image_read fails the object remains a valid bad
		// image.
		Image_read(self, filename);
		return (self);
	}

	public static unsafe void Image_dtor(Image* self)
	{
		void* pixels = (*((void**)(((nint)self) + 20)));
		if ((pixels != null))
		{
			delete_array(pixels);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool Image_good(Image* self)
	{
		// An image counts as usable only with positive width and height, 1 or 3 channels, 1 to 8
		// bits per sample and a non-null pixel buffer.
		if ((((*((int*)self)) > 0) && ((*((int*)(((nint)self) + 4))) > 0)))
		{
			int channels = (*((int*)(((nint)self) + 8)));
			if (((channels == 1) || (channels == 3)))
			{
				int bits = (*((int*)(((nint)self) + 12)));
				if (((bits > 0) && (bits < 9) && ((*((void**)(((nint)self) + 20))) != null)))
				{
					return true;
				}
			}
		}

		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool Image_bad(Image* self)
	{
		return !Image_good(self);
	}

	public static unsafe int Image_index(Image* self, int x, int y, int c)
	{
		// Rows are stored bottom-up, as OpenGL expects, so y = 0 is the last row in memory. For
		// example, width 4, height 3, 3 channels, x = 1, y = 0, c = 2 gives ((3 - 0 - 1) * 4 + 1)
		// * 3 + 2 = 29.
		return ((((((((*((int*)(((nint)self) + 4))) - y) - 1) * (*((int*)self))) + x) * (*((int*)(((nint)self) + 8)))) + c));
	}

	public static unsafe double getPixel(Image* self, int x, int y, int channel)
	{
		// Any out-of-range coordinate or channel, or an unusable image, reads as 0.0; the filters
		// below rely on this to treat pixels beyond the border as black.
		if ((Image_good(self) && (x >= 0) && (x < (*((int*)self))) && (y >= 0) && (y < (*((int*)(((nint)self) + 4)))) && (channel >= 0) && (channel < (*((int*)(((nint)self) + 8))))))
			return (getPixelFast(self, x, y, channel));
		return (0.0);
	}

	public static unsafe void setPixel(Image* self, int x, int y, int channel, double value)
	{
		// Writes are silently dropped when the coordinates are out of range or the value lies
		// outside 0..1.
		if ((Image_good(self) && (x >= 0) && (x < (*((int*)self))) && (y >= 0) && (y < (*((int*)(((nint)self) + 4)))) && (channel >= 0) && (channel < (*((int*)(((nint)self) + 8)))) && !(value < 0.0) && !(value > 1.0)))
			setPixelFast(self, x, y, channel, value);
	}

	public static unsafe void setPixel(Image* self, int x, int y, Pixel* pixel)
	{
		if ((Image_good(self) && (x >= 0) && (x < (*((int*)self))) && (y >= 0) && (y < (*((int*)(((nint)self) + 4))))))
			setPixelFast(self, x, y, pixel);
	}

	public static unsafe void Image_glReadPixels(Image* self)
	{
		// 3333 is GL_PACK_ALIGNMENT; alignment 1 keeps OpenGL from padding rows, matching the
		// tightly packed buffer. 6407 and 6409 are GL_RGB and GL_LUMINANCE and 5121 is
		// GL_UNSIGNED_BYTE; images with any other channel count are left untouched.
		glPixelStorei(3333, 1);
		int channels = (*((int*)(((nint)self) + 8)));
		if ((channels != 1))
		{
			if ((channels == 3))
			{
				glReadPixels(0, 0, (*((int*)self)), (*((int*)(((nint)self) + 4))), 6407, 5121, (*((void**)(((nint)self) + 20))));
			}
		}
		else
		{
			glReadPixels(0, 0, (*((int*)self)), (*((int*)(((nint)self) + 4))), 6409, 5121, (*((void**)(((nint)self) + 20))));
		}
	}

	public static unsafe void Image_glDrawPixels(Image* self)
	{
		// 3317 is GL_UNPACK_ALIGNMENT, set to 1 for the same reason when the buffer is sent to
		// OpenGL; the draw starts at the current raster position.
		glPixelStorei(3317, 1);
		int channels = (*((int*)(((nint)self) + 8)));
		if ((channels != 1))
		{
			if ((channels == 3))
			{
				glDrawPixels((*((int*)self)), (*((int*)(((nint)self) + 4))), 6407, 5121, (*((void**)(((nint)self) + 20))));
			}
		}
		else
		{
			glDrawPixels((*((int*)self)), (*((int*)(((nint)self) + 4))), 6409, 5121, (*((void**)(((nint)self) + 20))));
		}
	}

	public static unsafe void Image_glTexImage2D(Image* self)
	{
		glPixelStorei(3317, 1);
		int channels = (*((int*)(((nint)self) + 8)));
		if ((channels != 1))
		{
			if ((channels == 3))
			{
				// 3553 is GL_TEXTURE_2D; the image becomes level 0 of the bound texture with a
				// matching internal format and no border.
				glTexImage2D(3553, 0, 6407, (*((int*)self)), (*((int*)(((nint)self) + 4))), 0, 6407, 5121, (*((void**)(((nint)self) + 20))));
			}
		}
		else
		{
			glTexImage2D(3553, 0, 6409, (*((int*)self)), (*((int*)(((nint)self) + 4))), 0, 6409, 5121, (*((void**)(((nint)self) + 20))));
		}
	}

	public static unsafe void ifstream_vbase_dtor(std.basic_ifstream* self)
	{
		// The stream object proper starts 104 bytes into the complete object; the stream
		// destructor runs before the ios base destructor, in that order. ofstream_vbase_dtor does
		// the same with an offset of 100.
		std.basic_ifstream* stream = (std.basic_ifstream*)(((nint)self) + 104);
		ifstream_dtor(stream);
		ios_dtor((std.basic_ios*)stream);
	}

	public static unsafe void ofstream_vbase_dtor(std.basic_ofstream* self)
	{
		std.basic_ofstream* stream = (std.basic_ofstream*)(((nint)self) + 100);
		ofstream_dtor(stream);
		ios_dtor((std.basic_ios*)stream);
	}

	public static unsafe ushort read_word(std.basic_ifstream* fp)
	{
		// Reads a 16-bit little-endian value: the first byte is the low one. For example, bytes
		// 0x34 then 0x12 give 0x1234.
		ushort low = ((ushort)istream_get((std.basic_istream*)fp));
		return (((ushort)((istream_get((std.basic_istream*)fp) << 8) | low)));
	}

	public static unsafe void write_word(ushort x, std.basic_ofstream* fp)
	{
		// Writes the low byte first, the inverse of read_word.
		ostream_put((std.basic_ostream*)fp, ((sbyte)x));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 8)));
	}

	public static unsafe uint read_dword(std.basic_ifstream* fp)
	{
		uint b0 = ((uint)istream_get((std.basic_istream*)fp));
		uint b1 = ((uint)istream_get((std.basic_istream*)fp));
		uint b2 = ((uint)istream_get((std.basic_istream*)fp));
		// Assembles four bytes little-endian: the last byte read ends up highest after three 8-bit
		// shifts, with b2, b1 and b0 below it.
		return (((((((uint)istream_get((std.basic_istream*)fp)) << 8) | b2) << 8 | b1) << 8) | b0);
	}

	public static unsafe void write_dword(uint x, std.basic_ofstream* fp)
	{
		ostream_put((std.basic_ostream*)fp, ((sbyte)x));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 8)));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 16)));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 24)));
	}

	public static unsafe int read_long(std.basic_ifstream* fp)
	{
		int b0 = istream_get((std.basic_istream*)fp);
		int b1 = istream_get((std.basic_istream*)fp);
		int b2 = istream_get((std.basic_istream*)fp);
		// Same byte order as read_dword, giving a signed 32-bit result.
		return ((((((istream_get((std.basic_istream*)fp) << 8) | b2) << 8) | b1) << 8) | b0);
	}

	public static unsafe void write_long(int x, std.basic_ofstream* fp)
	{
		ostream_put((std.basic_ostream*)fp, ((sbyte)x));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 8)));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 16)));
		ostream_put((std.basic_ostream*)fp, ((sbyte)(x >> 24)));
	}

	public static int bitcount(uint w)
	{
		// Counts set bits by adding neighbouring fields in parallel: the masks keep alternating
		// 1-, 2-, 4- and 8-bit groups, each step doubling the field width. For example, w = 11
		// (binary 1011) gives 3.
		w = (((w >> 1) & 1431655765) + (w & 1431655765));
		w = (((w >> 2) & 858993459) + (w & 858993459));
		w = (((w >> 4) & 252645135) + (w & 252645135));
		w = (((w >> 8) & 16711935) + (w & 16711935));
		return ((((int)(w >> 16)) + (((int)w) & 65535)));
	}

	public static unsafe std.basic_string* string_operator_assign(std.basic_string* self, sbyte* _Ptr)
	{
		uint length = strlen(_Ptr);
		return (string_assign(self, _Ptr, length));
	}

	public static unsafe int streambuf_overflow(std.basic_streambuf* self, int _Meta)
	{
		// The base stream buffer has no storage, so overflow, pbackfail and underflow report -1
		// (end of stream), showmanyc reports 0 characters available and sync reports success.
		return (-1);
	}

	public static unsafe int streambuf_pbackfail(std.basic_streambuf* self, int _Meta)
	{
		return (-1);
	}

	public static unsafe int streambuf_showmanyc(std.basic_streambuf* self)
	{
		return 0;
	}

	public static unsafe int streambuf_underflow(std.basic_streambuf* self)
	{
		return (-1);
	}

	public static unsafe std.fpos* streambuf_seekoff(std.basic_streambuf* self, std.fpos* result, int _Off, int _Way, int _Mode)
	{
		(*((int*)(result))) = _BADOFF;
		(*((long*)(((nint)result) + 8))) = _Fpz;
		(*((int*)(((nint)result) + 16))) = _Fpos_Stinit;
		return (result);
	}

	public static unsafe std.fpos* streambuf_seekpos(std.basic_streambuf* self, std.fpos* result, std.fpos _Pos, int _Mode)
	{
		(*((int*)(result))) = _BADOFF;
		(*((long*)(((nint)result) + 8))) = _Fpz;
		(*((int*)(((nint)result) + 16))) = _Fpos_Stinit;
		return (result);
	}

	public static unsafe std.basic_streambuf* streambuf_setbuf(std.basic_streambuf* self, sbyte* _Buffer, int _Count)
	{
		return (self);
	}

	public static unsafe int streambuf_sync(std.basic_streambuf* self)
	{
		return 0;
	}

	public static unsafe void streambuf_imbue(std.basic_streambuf* self, std.locale* _Loc)
	{
	}

	public static unsafe std.basic_streambuf* filebuf_setbuf(std.basic_filebuf* self, sbyte* _Buffer, int _Count)
	{
		// The FILE pointer is at offset 92; without an open file nothing is changed and null is
		// returned.
		_iobuf* file = (*((_iobuf**)(((nint)self) + 92)));
		if ((file != null))
		{
			int mode;
			// A null buffer with a zero count selects mode 4, otherwise mode 0; self is returned
			// only when setvbuf reports success.
			if (((_Buffer == null) && (_Count == 0)))
			{
				mode = 4;
			}
			else
			{
				mode = 0;
			}
			if ((setvbuf(file, _Buffer, mode, ((uint)_Count)) == 0))
			{
				return ((std.basic_streambuf*)self);
			}
		}

		return null;
	}

	public static unsafe void filebuf_imbue(std.basic_filebuf* self, std.locale* _Loc)
	{
		// Imbuing a locale reinitialises the converter from that locale's codecvt facet.
		filebuf_Initcvt(self, use_facet_codecvt(_Loc));
	}

	public static unsafe void* string_scalar_deleting_dtor(std.basic_string* self, uint flags)
	{
		// Destroys the string in place like string_dtor and frees the object itself only when bit
		// 1 of flags is set.
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			delete((*((void**)(((nint)self) + 4))));
		}
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
		if ((flags & 1) != 0) {
			delete(self);
		}
		return (self);
	}

	public static unsafe std.basic_string* string_assign(std.basic_string* self, sbyte* _Ptr)
	{
		uint length = strlen(_Ptr);
		return (string_assign(self, _Ptr, length));
	}

	public static unsafe std.string_iterator* string_begin(std.basic_string* self, std.string_iterator* result)
	{
		sbyte* ptr;
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			ptr = (*((sbyte**)(((nint)self) + 4)));
		}
		else {
			ptr = (sbyte*)(((nint)self) + 4);
		}
		(*((sbyte**)(result))) = ptr;
		return (result);
	}

	public static unsafe std.string_iterator* string_end(std.basic_string* self, std.string_iterator* result)
	{
		sbyte* ptr;
		if ((16 <= ((uint)(*((int*)(((nint)self) + 24)))))) {
			ptr = (*((sbyte**)(((nint)self) + 4)));
		}
		else {
			ptr = (sbyte*)(((nint)self) + 4);
		}
		(*((sbyte**)(result))) = (ptr + (*((int*)(((nint)self) + 20))));
		return (result);
	}

	public static unsafe sbyte* string_iterator_deref(std.string_iterator* self)
	{
		return (*((sbyte**)(self)));
	}

	public static unsafe int fpos_to_streamoff(std.fpos* self)
	{
		// The stream offset is the low 32 bits of the stored 64-bit position at offset 8 plus the
		// int offset at 0.
		return (((((int)(*((long*)(((nint)self) + 8)))) + (*((int*)self)))));
	}

	public static unsafe std.basic_filebuf* filebuf_close(std.basic_filebuf* self)
	{
		// The buffer is reset only if a file is open, pending output has been finished and fclose
		// returns 0; if any step fails null is returned and the fields are left as they were.
		if ((((*((void**)(((nint)self) + 92))) != null) && filebuf_Endwrite(self) && (0 == fclose((*((_iobuf**)(((nint)self) + 92))))))) {
			(*((sbyte*)(((nint)self) + 84))) = 0;
			(*((sbyte*)(((nint)self) + 76))) = 0;
			streambuf_Init((std.basic_streambuf*)self);
			(*((void**)(((nint)self) + 92))) = null;
			(*((int*)(((nint)self) + 80))) = _Filebuf_Stinit;
			(*((int*)(((nint)self) + 64))) = _Filebuf_Stinit;
			(*((int*)(((nint)self) + 60))) = 0;
			return (self);
		}
		return null;
	}

	public static unsafe int codecvt_do_in(std.codecvt* self, int* _State, sbyte* _First1, sbyte* _Last1, sbyte** _Mid1, sbyte* _First2, sbyte* _Last2, sbyte** _Mid2)
	{
		(*_Mid1) = _First1;
		(*_Mid2) = _First2;
		return (3);
	}

	public static unsafe int codecvt_do_out(std.codecvt* self, int* _State, sbyte* _First1, sbyte* _Last1, sbyte** _Mid1, sbyte* _First2, sbyte* _Last2, sbyte** _Mid2)
	{
		(*_Mid1) = _First1;
		(*_Mid2) = _First2;
		return (3);
	}

	public static unsafe int codecvt_do_unshift(std.codecvt* self, int* _State, sbyte* _First2, sbyte* _Last2, sbyte** _Mid2)
	{
		return (3);
	}

	public static unsafe std.basic_string* string_ctor(std.basic_string* self)
	{
		(*((int*)(((nint)self) + 24))) = 15;
		(*((int*)(((nint)self) + 20))) = 0;
		(*((sbyte*)(((nint)self) + 4))) = 0;
		return (self);
	}

	public static unsafe std.allocator_char* allocator_char_ctor(std.allocator_char* self)
	{
		return (self);
	}

	public static unsafe std.string_iterator* string_iterator_ctor(std.string_iterator* self, sbyte* _Ptr)
	{
		(*((sbyte**)(self))) = _Ptr;
		return (self);
	}

	public static unsafe void ios_init(std.basic_ios* self, std.basic_streambuf* _Strbuf, [MarshalAs(UnmanagedType.U1)] bool _Isstd)
	{
		(*((std.basic_streambuf**)(((nint)self) + 40))) = _Strbuf;
		(*((void**)(((nint)self) + 44))) = null;
		(*((sbyte*)(((nint)self) + 48))) = 32;
		ios_base_Init((std.ios_base*)self);
		// A stream built without a buffer starts with bit 4 set in its state.
		if (((*((void**)(((nint)self) + 40))) == null))
		{
			int state = ((*((int*)(((nint)self) + 4))) | 4);
			ios_base_clear((std.ios_base*)self, state, false);
		}
		if (_Isstd)
		{
			ios_base_Addstd((std.ios_base*)self);
		}
	}

	public static unsafe void filebuf_Init(std.basic_filebuf* self, _iobuf* _File, int _Which)
	{
		(*((bool*)(((nint)self) + 84))) = (_Which == 1);
		(*((sbyte*)(((nint)self) + 76))) = 0;
		streambuf_Init((std.basic_streambuf*)self);
		if ((_File != null))
		{
			// The get and put slots point straight into the FILE structure: its fields at offset 8
			// for the buffer start, offset 0 for the current position and offset 4 for the count,
			// so stream reads and writes use the FILE's own buffer.
			sbyte** buffer = (sbyte**)(((nint)_File) + 8);
			(*((void**)(((nint)self) + 16))) = buffer;
			(*((void**)(((nint)self) + 20))) = buffer;
			(*((void**)(((nint)self) + 32))) = _File;
			(*((void**)(((nint)self) + 36))) = _File;
			_iobuf* count = (_iobuf*)(((nint)_File) + 4);
			(*((void**)(((nint)self) + 48))) = count;
			(*((void**)(((nint)self) + 52))) = count;
		}
		(*((void**)(((nint)self) + 92))) = _File;
		(*((int*)(((nint)self) + 80))) = _Filebuf_Stinit;
		(*((int*)(((nint)self) + 64))) = _Filebuf_Stinit;
		(*((int*)(((nint)self) + 60))) = 0;
	}

	public static unsafe void streambuf_Init(std.basic_streambuf* self, sbyte** _Gf, sbyte** _Gn, int* _Gc, sbyte** _Pf, sbyte** _Pn, int* _Pc)
	{
		(*((void**)(((nint)self) + 16))) = _Gf;
		(*((void**)(((nint)self) + 20))) = _Pf;
		(*((void**)(((nint)self) + 32))) = _Gn;
		(*((void**)(((nint)self) + 36))) = _Pn;
		(*((void**)(((nint)self) + 48))) = _Gc;
		(*((void**)(((nint)self) + 52))) = _Pc;
	}

	public static unsafe sbyte _Maklocchr(sbyte _Ch, sbyte* type)
	{
		return (_Ch);
	}

	public static unsafe uint codecvt_Getcat(std.locale.facet** _Ppf)
	{
		if (((_Ppf != null) && ((*_Ppf) == null))) {
			void* memory = @new(16);
			bool constructed = false;
			std.codecvt* facet;
			try {
				if ((memory != null)) {
					facet = codecvt_ctor((std.codecvt*)memory, 0);
				}
				else {
					facet = null;
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete(memory);
				}
			}
			(*_Ppf) = (std.locale.facet*)facet;
		}
		return (2);
	}

	public static unsafe int Filter_size(Filter* self)
	{
		return (*((int*)(self)));
	}

	public static unsafe double nearestInterpolate(Image* img, double x, double y, int c)
	{
		// Chooses the nearest pixel by rounding each coordinate up only when its fraction is above
		// 0.5. For example, (3.7, 2.2) reads column 4, row 2; coordinates outside the image read
		// 0.0 through getPixel.
		int row;
		int column;

		int left = ((int)x);
		int right = (left + 1);
		int bottom = ((int)y);
		int top = (bottom + 1);

		if (y - bottom > 0.5) {
			row = top;
		}
		else {
			row = bottom;
		}
		if (x - left > 0.5) {
			column = right;
		}
		else {
			column = left;
		}

		return (getPixel(img, column, row, c));
	}

	public static unsafe double bilinearInterpolate(Image* img, double x, double y, int c)
	{
		int upper;
		int lower;
		int left;
		int right;

		double leftWeight;
		double rightWeight;

		int centerX = (int)x;

		// Pixel centres are taken to lie at +0.5. A point exactly on a centre in both axes is read
		// directly, without blending and without a bounds check.
		if (x - centerX == 0.5) {

			int centerY = (int)y;

			if (y - centerY == 0.5) {
				return (getPixelFast(img, centerX, centerY, c));
			}
		}

		// The two columns and two rows bracketing x - 0.5 and y - 0.5 are found; the extra 1.5
		// branch keeps truncation toward zero from picking the wrong column just left of 0.5.
		if (x < 0.5) {
			left = (int)(x - 1.5);
		} else {
			left = (int)(x - 0.5);
		}

		if (x < -0.5) {
			right = (int)(x - 0.5);
		} else {
			right = (int)(x + 0.5);
		}

		if (y < 0.5) {
			lower = (int)(y - 1.5);
		} else {
			lower = (int)(y - 0.5);
		}

		if (y < -0.5) {
			upper = (int)(y - 0.5);
		} else {
			upper = (int)(y + 0.5);
		}

		// After shifting to centre coordinates the weights are distances to the opposite
		// neighbour. For example, x = 2.0, y = 3.0 gives left 1, right 2, lower 2, upper 3, and
		// each weight is 0.5.
		x = x - 0.5;
		y = y - 0.5;

		rightWeight = x - left;
		leftWeight = right - x;

		double f_interp_bot = (getPixel(img, left, lower, c) * leftWeight) + (getPixel(img, right, lower, c) * rightWeight);
		double f_interp_top = (getPixel(img, left, upper, c) * leftWeight) + (getPixel(img, right, upper, c) * rightWeight);

		// Blends the two row results vertically with the same distance rule; neighbours outside
		// the image contribute 0.0.
		return (((f_interp_top * (y - lower)) + ((upper - y) * f_interp_bot)));
	}

	public static unsafe void applyFilter(Image* o, Image* n, Filter* f, int x, int y, int c)
	{
		// half is the filter radius, 1 for a 3x3 filter, and the loops visit the (2*half+1)^2
		// window centred on (x, y).
		int half = (((*((int*)f)) - 1) / 2);
		double sum = 0.0;
		double value;

		int left = (x - half);
		int right = (half + x);
		int bottom = (half + y);

		int row = y - half;

		if (row <= bottom) {
			int filterRow = (row - y + half);

			do {
				int column = left;

				if (left <= right) {
					// filterOffset + column equals column - x + half, which maps the window's
					// leftmost column to filter column 0.
					int filterOffset = half - x;
					double* weight;

					do {
						weight = Filter_at(f, (filterOffset + column), filterRow);
						// Samples outside the source read as 0.0 from getPixel, so windows hanging
						// over the border just lose those terms.
						sum = (getPixel(o, column, row, c) * (*weight)) + sum;
						column = (column + 1);
					} while (column <= right);
				}

				row = row + 1;
				filterRow = (filterRow + 1);
			} while (row <= bottom);

			// The weighted sum is clamped to 0..1 before being written to the same position in the
			// destination image.
			if (sum < (0.0)) {
				value = 0.0;
			}
			else if (sum > (1.0)) {
				value = 1.0;
			}
			else {
				value = sum;
			}
		}
		else {
			value = sum;
		}

		setPixelFast(n, x, y, c, value);
	}

	public static unsafe void* Filter_scalar_deleting_dtor(Filter* self, uint flags)
	{
		Filter_dtor(self);
		// Frees the weight array, then the Filter itself only when bit 1 of flags is set.
		if ((flags & 1) != 0) {
			delete(self);
		}
		return (self);
	}

	public static unsafe Image* ip_edge_detect(Image* src)
	{
		Filter* filter;
		void* memory = @new(((uint)sizeof(Filter)));
		bool constructed = false;
		try {
			if ((memory != null)) {
				// If Filter_ctor throws, the finally block frees the raw block so the failed
				// construction leaves no allocation.
				filter = Filter_ctor((Filter*)memory, 3);
			}
			else {
				filter = null;
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(memory);
			}
		}
		(*Filter_at(filter, 0, 0)) = (-1.0);
		(*Filter_at(filter, 0, 1)) = (-1.0);
		(*Filter_at(filter, 0, 2)) = (-1.0);
		(*Filter_at(filter, 1, 0)) = (-1.0);
		(*Filter_at(filter, 1, 1)) = 8.0;
		(*Filter_at(filter, 1, 2)) = (-1.0);
		(*Filter_at(filter, 2, 0)) = (-1.0);
		(*Filter_at(filter, 2, 1)) = (-1.0);
		(*Filter_at(filter, 2, 2)) = (-1.0);
		Image* result = convolve(src, filter);
		// The filter is released after convolve returns, so the returned image is the only
		// allocation that outlives this call.
		if ((filter != null))
		{
			Filter_dtor(filter);
			delete(filter);
		}
		return result;
	}

	public static unsafe Image* ip_grey(Image* src)
	{
		// A single-channel source returns null rather than a copy; callers must check for null, as
		// warp_emboss does.
		if (((*((int*)(((nint)src) + 8))) == 1))
		{
			return null;
		}
		Image* grey;
		void* memory = @new(((uint)sizeof(Image)));
		bool constructed = false;
		try {
			if ((memory != null)) {
				int height = (*((int*)(((nint)src) + 4)));
				int width = (*((int*)(src)));
				grey = Image_ctor((Image*)memory, width, height, 1);
			}
			else {
				grey = null;
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(memory);
			}
		}
		int row = 0;
		if ((0 < (*((int*)(((nint)src) + 4)))))
		{
			do
			{
				int column = 0;
				if ((0 < (*((int*)src))))
				{
					do
					{
						// Weighted luminance 0.3 R + 0.59 G + 0.11 B. For example, R = 1, G = 0.5,
						// B = 0 gives 0.595.
						double value = (getPixelFast(src, column, row, 0) * 0.3);
						value = ((getPixelFast(src, column, row, 1) * 0.59) + value);
						value = ((getPixelFast(src, column, row, 2) * 0.11) + value);
						setPixelFast(grey, column, row, 0, value);
						column = (column + 1);
					} while ((column < (*((int*)src))));
				}
				row = (row + 1);
			} while ((row < (*((int*)(((nint)src) + 4)))));
		}
		return (grey);
	}

	public static unsafe Image* ip_noisify(Image* src, double alpha)
	{
		Image* result;
		void* memory = @new(((uint)sizeof(Image)));
		bool constructed = false;
		try {
			if ((memory != null)) {
				int bits = (*((int*)(((nint)src) + 12)));
				int channels = (*((int*)(((nint)src) + 8)));
				int height = (*((int*)(((nint)src) + 4)));
				int width = (*((int*)(src)));
				// The result keeps the source's size, channel count and bit depth.
				result = Image_ctor((Image*)memory, width, height, channels, bits);
			}
			else {
				result = null;
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(memory);
			}
		}
		int row = 0;
		if ((0 < (*((int*)(((nint)src) + 4)))))
		{
			do
			{
				int column = 0;
				if ((0 < (*((int*)(src)))))
				{
					do
					{
						int channel = 0;
						if ((0 < (*((int*)(((nint)src) + 8)))))
						{
							double keep = (1.0 - alpha);
							do
							{
								// Each sample blends toward noise: the source value times 1 -
								// alpha plus a rand() result scaled by 1/32767 into 0..1, times
								// alpha. For example, alpha 0.2, a sample of 0.5 and rand() =
								// 16384 give about 0.4 + 0.1 = 0.5.
								double noisy = ((getPixelFast(src, column, row, channel) * keep) + (rand() * 3.05185094759971923E-05 * alpha));
								double value;
								// The blend is clamped to 0..1 before being written.
								if ((noisy < 0.0))
								{
									value = 0.0;
								}
								else if ((noisy > 1.0))
								{
									value = 1.0;
								}
								else
								{
									value = noisy;
								}
								setPixelFast(result, column, row, channel, value);
								channel = (channel + 1);
							} while ((channel < (*((int*)(((nint)src) + 8)))));
						}
						column = (column + 1);
					} while ((column < (*((int*)(src)))));
				}
				row = (row + 1);
			} while ((row < (*((int*)(((nint)src) + 4)))));
		}
		return (result);
	}

	public static void unreshape(int width, int height)
	{
		// Ignores the requested size and re-applies the stored window size, which resizes the
		// window back to it.
		reshape(window_width, window_height);
	}

	public static void reshape(int width, int height)
	{

		// Both dimensions have a floor of 64 pixels, and the stored values change even in text
		// mode.
		if (width > 64) {
			window_width = width;
		} else {
			window_width = 64;
		}

		if (height > 64) {
			window_height = height;
		} else {
			window_height = 64;
		}

		if (!textMode)
		{
			glutReshapeWindow(window_width, window_height);
			glViewport(0, 0, window_width, window_height);
			// 5889 and 5888 are GL_PROJECTION and GL_MODELVIEW: the projection becomes a 2D
			// orthographic map with one unit per pixel and the origin at the bottom-left, and the
			// model-view matrix is reset.
			glMatrixMode(5889);
			glLoadIdentity();
			gluOrtho2D(0.0d, window_width, 0.0d, window_height);
			glMatrixMode(5888);
			glLoadIdentity();
		}
	}

	public static unsafe std.basic_ostream* ostream_insert(std.basic_ostream* _Ostr, byte* _Val)
	{
		// Unsigned text is written through the signed-char overload unchanged.
		return ((ostream_insert(_Ostr, ((sbyte*)_Val))));
	}

	public static unsafe void* @new(uint size, void* _Where)
	{
		// Placement form: no memory is allocated and the given address is returned, so objects can
		// be built in storage the caller already owns; the matching placement delete does nothing.
		return (_Where);
	}

	public static unsafe void delete(void* ptr, void* place)
	{
	}

	public static unsafe sbyte* logic_error_what(std.logic_error* self)
	{
		// Same layout as runtime_error_what: the message string is 12 bytes into the object.
		return (string_c_str((std.basic_string*)(((nint)self) + 12)));
	}

	public static unsafe Image* warp_emboss(Image* src)
	{
		// A single-channel source is used directly; only a grey image created here is destroyed at
		// the end, which ownsGrey tracks.
		Image* grey = ip_grey(src);
		bool ownsGrey = (grey != null);
		if (!ownsGrey)
		{
			grey = src;
		}
		Image* result;
		void* memory = @new(((uint)sizeof(Image)));
		bool constructed = false;
		try {
			if ((memory != null)) {
				int height = (*((int*)(((nint)src) + 4)));
				int width = (*((int*)(src)));
				result = Image_ctor((Image*)memory, width, height, 1);
			}
			else {
				result = null;
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(memory);
			}
		}
		int column = 0;
		if ((0 < (*((int*)grey))))
		{
			do
			{
				int row = 0;
				if ((0 < (*((int*)(((nint)grey) + 4)))))
				{
					int shiftedColumn = (column - 2);
					do
					{
						// Each output is the grey value minus the pixel two columns left and two
						// rows down, plus 0.5 so equal values give mid-grey; the neighbour is read
						// with getPixel, so past the border it counts as 0.
						double embossed = ((getPixelFast(grey, column, row, 0) - getPixel(grey, shiftedColumn, (row + 2), 0)) + 0.5);
						double value;
						if ((embossed < 0.0))
						{
							value = 0.0;
						}
						else if ((embossed > 1.0))
						{
							value = 1.0;
						}
						else
						{
							value = embossed;
						}
						setPixelFast(result, column, row, 0, value);
						row = (row + 1);
					} while ((row < (*((int*)(((nint)grey) + 4)))));
				}
				column = (column + 1);
			} while ((column < (*((int*)grey))));
		}
		if (ownsGrey)
		{
			Image_dtor(grey);
			delete(grey);
		}
		return (result);
	}

	public static unsafe std.uint_const_iterator* vector_uint_begin(std.vector_uint* self, std.uint_const_iterator* result)
	{
		(*((void**)(result))) = (*((void**)(((nint)self) + 4)));
		return (result);
	}

	public static unsafe uint vector_uint_size(std.vector_uint* self)
	{
		uint first = ((uint)(*((int*)(((nint)self) + 4))));
		int count;
		// An unallocated vector has a null first pointer and size 0; otherwise the byte distance
		// is divided by 4, the size of a uint.
		if ((first == 0))
		{
			count = 0;
		}
		else
		{
			count = ((*((int*)(((nint)self) + 8))) - ((int)first)) >> 2;
		}
		return ((uint)count);
	}

	public static unsafe uint vector_uint_max_size(std.vector_uint* self)
	{
		// 1073741823 is 2^30 - 1, the largest count whose byte size (count * 4) still fits in 32
		// bits.
		return (1073741823);
	}

	public static unsafe std.vector_IntVector* vector_IntVector_ctor(std.vector_IntVector* self)
	{
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
		return (self);
	}

	public static unsafe void vector_IntVector_dtor(std.vector_IntVector* self)
	{
		// Elements from first to last are destroyed before the block is freed, and the pointers
		// are nulled so the vector reads as empty afterwards.
		IntVector* first = (*((IntVector**)(((nint)self) + 4)));
		if ((first != null))
		{
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			_Destroy_range(first, (*((IntVector**)(((nint)self) + 8))), (std.allocator_IntVector*)self, tag);
			delete((*((void**)(((nint)self) + 4))));
		}
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
	}

	public static unsafe uint vector_IntVector_capacity(std.vector_IntVector* self)
	{
		uint first = ((uint)(*((int*)(((nint)self) + 4))));
		int count;
		if ((first == 0))
		{
			count = 0;
		}
		else
		{
			// IntVector elements are 8 bytes, so byte distances are divided by 8; capacity
			// measures to the end-of-storage pointer, size to the last pointer.
			count = ((*((int*)(((nint)self) + 12))) - ((int)first)) >> 3;
		}
		return ((uint)count);
	}

	public static unsafe uint vector_IntVector_size(std.vector_IntVector* self)
	{
		uint first = ((uint)(*((int*)(((nint)self) + 4))));
		int count;
		if ((first == 0))
		{
			count = 0;
		}
		else
		{
			count = ((*((int*)(((nint)self) + 8))) - ((int)first)) >> 3;
		}
		return ((uint)count);
	}

	public static unsafe IntVector* vector_IntVector_at(std.vector_IntVector* self, uint _Off)
	{
		// No bounds check: _Off is scaled by the 8-byte element size and added to the first
		// pointer.
		return ((IntVector*)(((byte*)(*((void**)(((nint)self) + 4)))) + (_Off << 3)));
	}

	public static unsafe std.allocator_uint* allocator_uint_ctor(std.allocator_uint* self, std.allocator_uint* other)
	{
		return (self);
	}

	public static unsafe uint* allocator_uint_allocate(std.allocator_uint* self, uint _Count, void* hint)
	{
		return ((uint*)(@new((_Count << 2))));
	}

	public static unsafe void allocator_uint_deallocate(std.allocator_uint* self, uint* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	public static unsafe uint allocator_uint_max_size(std.allocator_uint* self)
	{
		return (1073741823);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool vector_uint_Buy(std.vector_uint* self, uint _Capacity)
	{
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
		if ((_Capacity == 0))
		{
			return false;
		}
		else
		{
			// A request above the element limit goes to vector_uint_Xlen instead of allocating;
			// otherwise storage for _Capacity elements is allocated with first and last at its
			// start and end at its limit.
			if ((1073741823 < _Capacity))
			{
				vector_uint_Xlen(self);
			}
			else
			{
				uint byteCount = (_Capacity << 2);
				void* memory = @new(byteCount);
				(*((void**)(((nint)self) + 4))) = memory;
				(*((void**)(((nint)self) + 8))) = memory;
				(*((void**)(((nint)self) + 12))) = ((byte*)memory) + byteCount;
			}
			return true;
		}
	}

	/// <summary>
	/// uint elements need no destruction, so this, the uint _Destroy_range overloads,
	/// allocator_uint_destroy and _Destroy do nothing.
	/// </summary>
	public static unsafe void vector_uint_Destroy(std.vector_uint* self, uint* _First, uint* _Last)
	{
	}

	public static unsafe void vector_uint_Tidy(std.vector_uint* self)
	{
		void* first = (*((void**)(((nint)self) + 4)));
		if ((first != null))
		{
			delete(first);
		}
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
	}

	public static unsafe std._Vector_val_uint* _Vector_val_uint_ctor(std._Vector_val_uint* self, std.allocator_uint* _Al)
	{
		return (self);
	}

	public static unsafe std.uint_iterator* uint_iterator_ctor(std.uint_iterator* self, std.uint_iterator* _Iter)
	{
		(*((int*)(self))) = (*((int*)_Iter));
		return (self);
	}

	public static unsafe uint* uint_iterator_deref(std.uint_iterator* self)
	{
		return (*((uint**)(self)));
	}

	public static unsafe std.uint_const_iterator* uint_const_iterator_ctor(std.uint_const_iterator* self, uint* _Ptr)
	{
		(*((uint**)(self))) = _Ptr;
		return (self);
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_begin(std.vector_IntVector* self, std.vector_IntVector_iterator* result)
	{
		(*((void**)(result))) = (*((void**)(((nint)self) + 4)));
		return (result);
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_end(std.vector_IntVector* self, std.vector_IntVector_iterator* result)
	{
		(*((void**)(result))) = (*((void**)(((nint)self) + 8)));
		return (result);
	}

	public static unsafe uint vector_IntVector_max_size(std.vector_IntVector* self)
	{
		return (536870911);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool vector_IntVector_Buy(std.vector_IntVector* self, uint _Capacity)
	{
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
		if ((_Capacity == 0))
		{
			return false;
		}
		else
		{
			// Same rules as vector_uint_Buy, with the limit 536870911 (2^29 - 1) because each
			// element takes 8 bytes.
			if ((536870911 < _Capacity))
			{
				vector_IntVector_Xlen(self);
			}
			else
			{
				uint byteCount = (_Capacity << 3);
				void* memory = @new(byteCount);
				(*((void**)(((nint)self) + 4))) = memory;
				(*((void**)(((nint)self) + 8))) = memory;
				(*((void**)(((nint)self) + 12))) = ((byte*)memory) + byteCount;
			}
			return true;
		}
	}

	public static unsafe void vector_IntVector_Destroy(std.vector_IntVector* self, IntVector* _First, IntVector* _Last)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		_Destroy_range(_First, _Last, (std.allocator_IntVector*)self, tag);
	}

	public static unsafe void vector_IntVector_Tidy(std.vector_IntVector* self)
	{
		IntVector* first = (*((IntVector**)(((nint)self) + 4)));
		if ((first != null))
		{
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			_Destroy_range(first, (*((IntVector**)(((nint)self) + 8))), (std.allocator_IntVector*)self, tag);
			delete((*((void**)(((nint)self) + 4))));
		}
		(*((void**)(((nint)self) + 4))) = null;
		(*((void**)(((nint)self) + 8))) = null;
		(*((void**)(((nint)self) + 12))) = null;
	}

	public static unsafe IntVector* vector_IntVector_Ufill(std.vector_IntVector* self, IntVector* _Ptr, uint _Count, IntVector* _Val)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		// Copy-constructs _Count copies of _Val into raw storage and returns the address just past
		// the last one.
		_Uninit_fill_n(_Ptr, _Count, _Val, (std.allocator_IntVector*)self, tag);
		return ((IntVector*)(((byte*)_Ptr) + (_Count << 3)));
	}

	public static unsafe std._Vector_val_IntVector* _Vector_val_IntVector_ctor(std._Vector_val_IntVector* self, std.allocator_IntVector* _Al)
	{
		return (self);
	}

	public static unsafe std.allocator_IntVector* allocator_IntVector_ctor(std.allocator_IntVector* self)
	{
		return (self);
	}

	public static unsafe IntVector* allocator_IntVector_allocate(std.allocator_IntVector* self, uint _Count, void* hint)
	{
		return ((IntVector*)(@new((_Count << 3))));
	}

	public static unsafe void allocator_IntVector_deallocate(std.allocator_IntVector* self, IntVector* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	public static unsafe IntVector* vector_IntVector_iterator_deref(std.vector_IntVector_iterator* self)
	{
		return (*((IntVector**)(self)));
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_plus(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* result, int _Off)
	{
		(*((int*)(result))) = (((_Off << 3) + (*((int*)(self)))));
		return (result);
	}

	public static unsafe std.uint_const_iterator* vector_uint_end(std.vector_uint* self, std.uint_const_iterator* result)
	{
		(*((int*)(result))) = (*((int*)(((nint)self) + 8)));
		return (result);
	}

	public static unsafe std.allocator_IntVector* allocator_IntVector_ctor(std.allocator_IntVector* self, std.allocator_IntVector* other)
	{
		return (self);
	}

	public static unsafe uint allocator_IntVector_max_size(std.allocator_IntVector* self)
	{
		return (536870911);
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_ctor(std.vector_IntVector_iterator* self, IntVector* _Ptr)
	{
		(*((IntVector**)(self))) = _Ptr;
		return (self);
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_ctor(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* _Iter)
	{
		(*((int*)(self))) = (*((int*)_Iter));
		return (self);
	}

	public static unsafe int vector_IntVector_iterator_minus(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* _Right)
	{
		// The byte distance divided by the 8-byte element size gives the element count between the
		// two iterators.
		return (((*((int*)(self))) - (*((int*)_Right))) >> 3);
	}

	public static unsafe IntVector* vector_IntVector_iterator_arrow(std.vector_IntVector_iterator* self)
	{
		return (*((IntVector**)(self)));
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_minus(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* result, int _Off)
	{
		(*((int*)(result))) = ((*((int*)(self))) - (_Off << 3));
		return (result);
	}

	public static unsafe double* DoubleArray_at(DoubleArray* self, int index)
	{
		// The data pointer is at offset 4 and index is not range-checked; IntArray_at below works
		// the same way.
		return ((*((double**)(((nint)self) + 4))) + index);
	}

	public static unsafe DoubleVector* DoubleVector_assign(DoubleVector* self, DoubleVector* toCopy)
	{
		// Self-assignment returns early so DoubleArray_copy is never asked to copy an array onto
		// itself.
		if ((self == toCopy))
		{
			return (self);
		}
		DoubleArray_copy((DoubleArray*)self, (DoubleArray*)toCopy);
		return (self);
	}

	public static unsafe double* Matrix4_at(Matrix4* self, int i, int j)
	{
		return (Matrix4_ref(self, i, j));
	}

	public static unsafe int* IntArray_at(IntArray* self, int index)
	{
		return ((*((int**)(((nint)self) + 4))) + index);
	}

	public static unsafe uint* _Allocate(uint _Count, uint* type)
	{
		return ((uint*)(@new((_Count << 2))));
	}

	public static unsafe uint* vector_uint_Ucopy(std.vector_uint* self, std.uint_const_iterator _First, std.uint_const_iterator _Last, uint* _Ptr)
	{
		return (_Uninitialized_copy(_First, _Last, _Ptr, (std.allocator_uint*)self));
	}

	public static unsafe void _Destroy_range(uint* _First, uint* _Last, std.allocator_uint* _Al)
	{
	}

	public static unsafe void _Destroy_range(IntVector* _First, IntVector* _Last, std.allocator_IntVector* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		_Destroy_range(_First, _Last, _Al, tag);
	}

	public static unsafe void _Uninitialized_fill_n(IntVector* _First, uint _Count, IntVector* _Val, std.allocator_IntVector* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		_Uninit_fill_n(_First, _Count, _Val, _Al, tag);
	}

	public static unsafe IntVector* _Allocate(uint _Count, IntVector* type)
	{
		return ((IntVector*)(@new((_Count << 3))));
	}

	public static unsafe void fill(std.vector_IntVector_iterator* _First, std.vector_IntVector_iterator* _Last, IntVector* _Val)
	{
		// Assigns _Val into each element and advances the caller's _First in place, so it equals
		// _Last on return.
		if (((*((int*)_First)) != (*((int*)_Last))))
		{
			do
			{
				IntVector_assign((*((IntVector**)_First)), _Val);
				(*((int*)_First)) = ((*((int*)_First)) + 8);
			} while (((*((int*)_First)) != (*((int*)_Last))));
		}
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_inc(std.vector_IntVector_iterator* self)
	{
		(*((int*)(self))) = ((*((int*)(self))) + 8);
		return (self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool vector_IntVector_iterator_not_equal(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* _Right)
	{
		return ((*((int*)(self))) != (*((int*)(_Right))));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool vector_IntVector_iterator_equal(std.vector_IntVector_iterator* self, std.vector_IntVector_iterator* _Right)
	{
		return (((*((int*)(self))) == (*((int*)_Right))));
	}

	public static unsafe Matrix4* Matrix4_ctor(Matrix4* self, Matrix4* toCopy)
	{
		int i;
		int j = 0;

		// Copies all 16 entries, 4 by 4; the assignment operator below does the same after its
		// self-assignment check.
		do {
			i = 0;
			do {
				(*Matrix4_ref(self, j, i)) = Matrix4_get_const(toCopy, j, i);
				i = i + 1;
			} while (i < 4);
			j = j + 1;
		} while (j < 4);

		return (self);
	}

	public static unsafe Matrix4* Matrix4_ctor(Matrix4* self)
	{
		int i;
		int j = 0;

		do {
			i = 0;
			do {
				(*Matrix4_ref(self, j, i)) = 0.0;
				i = i + 1;
			} while (i < 4);
			j = j + 1;
		} while (j < 4);

		return (self);
	}

	public static unsafe double Matrix4_get(Matrix4* self, int i, int j)
	{
		// Entry (i, j) is double number j*4 + i, so entries that differ only in i are adjacent.
		// For example, (1, 2) is entry 9, at byte 72.
		return (*((double*)(((nint)self) + ((((j * 4) + i)) * 8))));
	}

	public static unsafe double* Matrix4_ref(Matrix4* self, int i, int j)
	{
		return ((double*)(((nint)self) + ((((j * 4) + i)) * 8)));
	}

	public static unsafe IntVector* IntVector_assign(IntVector* self, IntVector* toCopy)
	{
		// Skips self-assignment, then copies through the IntArray base.
		if ((self == toCopy))
		{
			return (self);
		}
		IntArray_copy((IntArray*)self, (IntArray*)toCopy);
		return (self);
	}

	public static unsafe uint* _Uninitialized_copy(std.uint_const_iterator _First, std.uint_const_iterator _Last, uint* _Dest, std.allocator_uint* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		return (_Uninit_copy(_First, _Last, _Dest, _Al, tag));
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag _Ptr_cat(std.uint_const_iterator* _Src, uint** _Dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag _Ptr_cat(uint** _Src, uint** _Dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	public static unsafe void _Destroy_range(uint* _First, uint* _Last, std.allocator_uint* _Al, std._Nonscalar_ptr_iterator_tag tag)
	{
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag _Ptr_cat(IntVector** _Src, IntVector** _Dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag _Ptr_cat(std.vector_IntVector_iterator* _Src, std.vector_IntVector_iterator* _Dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	public static unsafe std.vector_IntVector_iterator* _Copy_backward_opt(std.vector_IntVector_iterator* result, std.vector_IntVector_iterator* _First, std.vector_IntVector_iterator* _Last, std.vector_IntVector_iterator* _Dest, std._Nonscalar_ptr_iterator_tag tag)
	{
		// Copies from the back, stepping _Last and _Dest down by 8 bytes each time, so a
		// destination that overlaps the end of the source is not overwritten before it is read;
		// both caller iterators are moved and result receives the final _Dest.
		if (((*((int*)_First)) != (*((int*)_Last))))
		{
			do
			{
				(*((int*)_Last)) = ((*((int*)_Last)) - 8);
				IntVector* source = (*((IntVector**)_Last));
				(*((int*)_Dest)) = ((*((int*)_Dest)) - 8);
				IntVector_assign((*((IntVector**)_Dest)), source);
			} while (((*((int*)_First)) != (*((int*)_Last))));
		}
		(*((int*)(result))) = (*((int*)_Dest));
		return (result);
	}

	public static unsafe void allocator_uint_construct(std.allocator_uint* self, uint* _Ptr, uint* _Val)
	{
		// Stores the value only when the target address is non-null.
		if ((_Ptr != null))
			(*((int*)_Ptr)) = (*((int*)_Val));
	}

	public static unsafe void allocator_uint_destroy(std.allocator_uint* self, uint* _Ptr)
	{
	}

	public static unsafe uint* uint_const_iterator_deref(std.uint_const_iterator* self)
	{
		return (*((uint**)(self)));
	}

	public static unsafe std.uint_const_iterator* uint_const_iterator_inc(std.uint_const_iterator* self)
	{
		(*((int*)(self))) = ((*((int*)(self))) + 4);
		return (self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool uint_const_iterator_equal(std.uint_const_iterator* self, std.uint_const_iterator* _Right)
	{
		return (((*((int*)(self))) == (*((int*)_Right))));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool uint_const_iterator_not_equal(std.uint_const_iterator* self, std.uint_const_iterator* _Right)
	{
		return ((*((int*)(self))) != (*((int*)_Right)));
	}

	public static unsafe void allocator_IntVector_construct(std.allocator_IntVector* self, IntVector* _Ptr, IntVector* _Val)
	{
		_Construct(_Ptr, _Val);
	}

	public static unsafe std.vector_IntVector_iterator* vector_IntVector_iterator_dec(std.vector_IntVector_iterator* self)
	{
		(*((int*)(self))) = ((*((int*)(self))) - 8);
		return (self);
	}

	public static unsafe Matrix4* Matrix4_assign(Matrix4* self, Matrix4* toCopy)
	{
		if ((self == toCopy))
		{
			return (self);
		}
		int i;
		int j = 0;

		do {
			i = 0;
			do {
				(*Matrix4_ref(self, j, i)) = Matrix4_get_const(toCopy, j, i);
				i = i + 1;
			} while (i < 4);
			j = j + 1;
		} while (j < 4);
		return (self);
	}

	public static unsafe double Matrix4_get_const(Matrix4* self, int i, int j)
	{
		return (Matrix4_get(self, i, j));
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag _Ptr_cat(std.vector_IntVector_iterator* _Src, IntVector** _Dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	public static unsafe void _Construct(uint* _Ptr, uint* _Val)
	{
		if ((_Ptr != null))
			(*((int*)_Ptr)) = (*((int*)_Val));
	}

	public static unsafe void _Destroy(uint* _Ptr)
	{
	}

	public static unsafe void _Construct(IntVector* _Ptr, IntVector* _Val)
	{
		IntVector* memory = _Ptr;
		bool constructed = false;
		try {
			// Copy-constructs in place when _Ptr is non-null; if the constructor throws,
			// constructed stays false and the placement delete runs, which frees nothing because
			// the storage belongs to the caller.
			if ((_Ptr != null))
			{
				IntVector_ctor(_Ptr, _Val);
			}
			constructed = true;
		}
		finally {
			if (!constructed) {
				delete(memory, _Ptr);
			}
		}
	}
}
