using System.Runtime.InteropServices;

// The program's objects. soln.cs reaches their fields by offset; each size leaves room for an 8-byte pointer where the offsets put one.

// width at 0, height at 4, channels at 8, bits at 12, maxValue at 16, pixels (unsigned char*) at 20
[StructLayout(LayoutKind.Sequential, Size = 28)]
public struct Image { }

// size at 0, values (double*, size * size) at 4
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct Filter { }

// one double a channel: 0, 8, 16
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct Pixel { }

// size at 0, data (int*) at 4
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct IntArray { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct IntVector { }

// size at 0, data (double*) at 4
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct DoubleArray { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct DoubleVector { }

// 16 doubles, column by column
[StructLayout(LayoutKind.Sequential, Size = 128)]
public struct Matrix4 { }
