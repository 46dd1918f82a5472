/*
 * Tests the image module three ways: a BMP write-then-read round trip for three- and one-channel
 * images, a run of the built program in text mode driven through standard input, and a GLUT window
 * whose drawn pixels are read back and compared with the source image.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static ImageTests;
using static Module;

public unsafe class StartTests
{
	[Fact]
	public void Write_ThenRead_GivesBackThePixels()
	{
		foreach (int channels in new[] { 3, 1 })
		{
			Image* image = Make(3, 2, channels, 0);
			// Gives pixel (2,1) the channel values 40/255, 90/255 and 140/255, which are whole
			// steps of 1/255.
			for (int c = 0; c < channels; c++)
				setPixel(image, 2, 1, c, (40 + 50 * c) / 255.0);
			// Sets one channel to the top of the range, 1.0.
			setPixel(image, 0, 0, 0, 1);
			string path = Path.GetTempFileName();
			Assert.True(Image_write(image, Str(path)));
			Image* back = Image_ctor((Image*)@new((uint)sizeof(Image)), Str(path));
			Assert.Equal(channels, Image_getChannels(back));
			for (int y = 0; y < 2; y++)
				for (int x = 0; x < 3; x++)
					for (int c = 0; c < channels; c++)
						Assert.Equal(At(image, x, y, c), At(back, x, y, c));
		}
		// Writing into a directory that does not exist must report failure rather than throw.
		Assert.False(Image_write(Make(1, 1, 1, 0), Str("/nonexistent/out.bmp")));
	}

	[Fact]
	public void TextMode_LoadGreySave_LeavesAGreyBmp()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllBytes(Path.Combine(dir, "in.bmp"), Bmp(1, 1, 24, 0, new byte[0], new byte[] { 200, 0, 0, 0 }));
		var start = new ProcessStartInfo("dotnet", new[] { typeof(Module).Assembly.Location, "-t", "in.bmp" })
		{ WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardError = true };
		using Process program = Process.Start(start);
		// The "word" line is a non-numeric entry, so the run must report the alpha error yet still
		// exit with code 0.
		program.StandardInput.Write("4\n5\nword\n2\nout.bmp\nq\n");
		string said = program.StandardError.ReadToEnd();
		program.WaitForExit();
		Assert.Equal(0, program.ExitCode);
		Assert.Contains("Alpha must be a number.", said);
		Image* grey = Image_ctor((Image*)@new((uint)sizeof(Image)), Str(Path.Combine(dir, "out.bmp")));
		Assert.Equal(1, Image_getChannels(grey));
		Assert.Equal(22, At(grey, 0, 0, 0));
	}

	[DllImport("libglut.so.3.12")] static extern void glutMainLoopEvent();
	[DllImport("libGL.so.1")] static extern void glReadBuffer(uint mode);

	[Fact]
	public void Window_DisplaysTheImage()
	{
		// Fails early when no X display is set.
		Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "run under xvfb-run");
		Image* image = Make(70, 66, 3, 0);
		for (int y = 0; y < 66; y++)
			for (int x = 0; x < 70; x++)
				setPixel(image, x, y, x % 3, (x + 3 * y) / 300.0);
		int argc = 1;
		// Passes a null-terminated argv with one entry, matching argc.
		sbyte** argv = stackalloc sbyte*[] { Str("soln"), null };
		window_init(&argc, argv);
		image_replace(image);
		// Pumps 20 GLUT events, 20 ms apart, before drawing.
		for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(20))
			glutMainLoopEvent();
		display_func();
		Image* shown = Make(70, 66, 3, 0);
		Image_glReadPixels(shown);
		// Compares 70 × 66 × 3 = 13860 bytes from the pointer stored at byte offset 20 of each
		// Image.
		Assert.Equal(new Span<byte>(*(byte**)((byte*)image + 20), 70 * 66 * 3).ToArray(), new Span<byte>(*(byte**)((byte*)shown + 20), 70 * 66 * 3).ToArray());
	}
}
