// Replacement of MSVC's C++ standard library types for src/soln.cs: opaque blocks that soln.cs and stubs/streams.cs reach by offset.
// Sizes are given where an object is made or passed by value, for 64-bit.
using System.Runtime.InteropServices;

namespace std
{
	/// <summary>
	/// Each empty struct here has size 1 in C#, whatever size the library class it names has.
	/// </summary>
	public struct _Container_base { }
	public struct _Locinfo { }
	public struct _Lockit { }
	public struct _Mutex { }
	public struct _Nonscalar_ptr_iterator_tag { }
	public struct _String_base { }
	public struct _String_val { }
	public struct _Timevec { }
	public struct _Vector_val_IntVector { }
	public struct _Vector_val_uint { }
	public struct allocator_char { }
	public struct allocator_IntVector { }
	public struct allocator_uint { }
	public struct basic_filebuf { }
	public struct basic_streambuf { }
	public struct codecvt { }
	public struct codecvt_base { }
	public struct ctype { }
	public struct ios_base { }
	public struct istreambuf_iterator { }
	public struct logic_error { }
	public struct num_get { }
	public struct num_put { }
	public struct numpunct { }
	public struct ostreambuf_iterator { }
	public struct runtime_error { }
	public struct string_iterator { }
	public struct uint_iterator { }
	public struct vector_IntVector { }
	public struct vector_IntVector_iterator { }
	public struct vector_uint { }

	// a string: buffer or pointer at 4 (16 bytes), size at 20, capacity at 24
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	public struct basic_string { }

	// offset at 0, C fpos_t at 8, state at 16
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct fpos { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct uint_const_iterator { }

	// state at 4, flags at 12, width at 20, buffer (the C FILE) at 40, fill at 48
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	public struct basic_ios { }

	// a stream keeps the offset of its ios block at 0, where MSVC keeps its vbptr
	public struct basic_istream { public struct sentry { } }
	public struct basic_ostream { public struct sentry { } }

	[StructLayout(LayoutKind.Sequential, Size = 160)]
	public struct basic_ifstream { }

	[StructLayout(LayoutKind.Sequential, Size = 156)]
	public struct basic_ofstream { }

	public struct locale
	{
		public struct facet { }
		public struct id { }
		public struct _Locimp { }
	}
}

public struct _iobuf { }
public struct exception { }
public struct bad_cast { }
public struct _Ctypevec { }
public struct _Cvtvec { }
public struct lconv { }
public struct _s__ThrowInfo { }
