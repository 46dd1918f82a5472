/*
 * Runs the program from the command line, through a GLUT window or a text prompt. Main builds a
 * C-style argv, and main reads the -t flag and at most one file name. It then either sets up the
 * window and enters glutMainLoop, or loops reading commands from cin. Both the menu and the prompt
 * end in menu_func, whose values 1 to 8 open, save, process, show help or quit. Each new image
 * passes through image_replace, which frees the old currentImage and takes the new one.
 */
using System.Runtime.InteropServices;
using System.Security;

// The start: C#'s entry point hands the command line to main(argc, argv), which sets up the window, its callbacks and menu, or the text mode.
internal partial class Module
{
	public delegate void display_callback();
	public delegate void reshape_callback(int width, int height);
	public delegate void keyboard_callback(byte key, int x, int y);
	public delegate void menu_callback(int value);

	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void glutInit(int* argcp, sbyte** argv);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int glutCreateWindow(sbyte* title);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutDisplayFunc(display_callback func);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutReshapeFunc(reshape_callback func);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern void glutKeyboardFunc(keyboard_callback func);
	[DllImport("libglut.so.3.12"), SuppressUnmanagedCodeSecurity]
	public static extern int glutCreateMenu(menu_callback func);

	// GLUT keeps only pointers to them
	public static display_callback display_func_delegate = display_func;
	public static reshape_callback unreshape_delegate = unreshape;
	public static keyboard_callback keyboard_func_delegate = keyboard_func;
	public static menu_callback menu_func_delegate = menu_func;

	/// <summary>
	/// The image on show; it is null until a file is opened and is freed by image_replace when
	/// another takes its place.
	/// </summary>
	public static unsafe Image* currentImage = null;

	public static unsafe int Main(string[] args)
	{
		// args.Length + 2 slots: the program name, the arguments, and a null end, as in C's argv.
		sbyte** argv = (sbyte**)new_array(((uint)((args.Length + 2) * sizeof(sbyte*))));
		argv[0] = (sbyte*)Marshal.StringToCoTaskMemUTF8("soln");
		for (int i = 0; (i < args.Length); i = (i + 1)) {
			argv[(i + 1)] = (sbyte*)Marshal.StringToCoTaskMemUTF8(args[i]);
		}
		argv[(args.Length + 1)] = null;
		return (main((args.Length + 1), argv));
	}

	public static unsafe int main(int argc, sbyte** argv)
	{
		int file = 0;
		for (int i = 1; (i < argc); i = (i + 1)) {
			// Only the exact argument -t turns on text mode, and the first argument not starting
			// with a dash is the file. A second file or any other dash option prints the usage and
			// returns 1. So soln -t a.bmp gives text mode with file 2, while soln a.bmp b.bmp is
			// refused.
			if (((argv[i][0] == 45) && (argv[i][1] == 116) && (argv[i][2] == 0))) {
				textMode = true;
			}
			else if (((argv[i][0] != 45) && (file == 0))) {
				file = i;
			}
			else {
				ostream_insert(cerr, "usage: soln [-t] [image.bmp]"u8);
				endl(cerr);
				return (1);
			}
		}
		srand(((uint)time(null)));
		if (!textMode) {
			// The window comes first so that image_open below can post a redisplay to it.
			window_init(&argc, argv);
		}
		if ((file != 0)) {
			image_open(argv[file]);
		}
		if (!textMode) {
			glutMainLoop();
			return (0);
		}
		sbyte* word = stackalloc sbyte[256];
		ostream_insert(cerr, "1 Open...\n2 Save...\n3 Edge Detect\n4 Grey\n5 Noisify...\n6 Emboss\n7 Help\n8 Quit\n"u8);
		while (true) {
			ostream_insert(cerr, "Selection (h help, q quit): "u8);
			// A failed read, at end of input, ends the program with status 0.
			istream_extract(cin, word, 256);
			if (ios_base_fail((std.ios_base*)ios_vbase(cin))) {
				exit(0);
			}
			// A one-character word also goes to keyboard_func, so h and q work. menu_func then
			// gets atoi of the word, which is 0 for h or q and falls to the default case.
			if ((word[1] == 0)) {
				keyboard_func(((byte)word[0]), 0, 0);
			}
			menu_func(atoi(word));
		}
	}

	// the window, its callbacks and its menu on the right button
	public static unsafe void window_init(int* argc, sbyte** argv)
	{
		glutInit(argc, argv);
		glutInitDisplayMode(2);
		glutInitWindowSize(window_width, window_height);
		glutCreateWindow(argv[0]);
		glutDisplayFunc(display_func_delegate);
		glutReshapeFunc(unreshape_delegate);
		glutKeyboardFunc(keyboard_func_delegate);
		// glutCreateMenu makes the new menu current, so the entries after it go to that menu;
		// their values are the cases of menu_func. The literals end in \0 because GLUT takes C
		// strings.
		int fileMenu = glutCreateMenu(menu_func_delegate);
		fixed (byte* open = "Open...\0"u8, save = "Save...\0"u8) {
			glutAddMenuEntry((sbyte*)open, 1);
			glutAddMenuEntry((sbyte*)save, 2);
		}
		int processMenu = glutCreateMenu(menu_func_delegate);
		fixed (byte* edge = "Edge Detect\0"u8, grey = "Grey\0"u8, noisify = "Noisify...\0"u8, emboss = "Emboss\0"u8) {
			glutAddMenuEntry((sbyte*)edge, 3);
			glutAddMenuEntry((sbyte*)grey, 4);
			glutAddMenuEntry((sbyte*)noisify, 5);
			glutAddMenuEntry((sbyte*)emboss, 6);
		}
		// The top menu is created last, so it is the current one when glutAttachMenu ties it to
		// the right button.
		glutCreateMenu(menu_func_delegate);
		fixed (byte* fileLabel = "File\0"u8, process = "Process\0"u8, help = "Help\0"u8, quit = "Quit\0"u8) {
			glutAddSubMenu((sbyte*)fileLabel, fileMenu);
			glutAddSubMenu((sbyte*)process, processMenu);
			glutAddMenuEntry((sbyte*)help, 7);
			glutAddMenuEntry((sbyte*)quit, 8);
		}
		glutAttachMenu(2);
	}

	public static unsafe void display_func()
	{
		// Reports any pending OpenGL error before drawing.
		uint error = glGetError();
		if ((error != 0)) {
			ostream_insert(cerr, gluErrorString(error));
			endl(cerr);
		}
		glClear(16384);
		if ((currentImage != null)) {
			Image_glDrawPixels(currentImage);
		}
		glutSwapBuffers();
	}

	public static unsafe void menu_func(int value)
	{
		sbyte* name = stackalloc sbyte[256];
		// Save and the four processing commands need an image; Open, Help and Quit do not.
		if (((2 <= value) && (value <= 6) && (currentImage == null))) {
			ostream_insert(cerr, "No image is loaded."u8);
			endl(cerr);
			return;
		}
		switch (value)
		{
			case 1:
			case 2:
				{
					ostream_insert(cerr, "File name: "u8);
					// One word of at most 255 characters; on failure the stream state is cleared
					// so that later prompts can read again.
					istream_extract(cin, name, 256);
					if (ios_base_fail((std.ios_base*)ios_vbase(cin))) {
						ios_clear(ios_vbase(cin), 0, false);
						ostream_insert(cerr, "No file name was read."u8);
						endl(cerr);
					}
					else if ((value == 1)) {
						image_open(name);
					}
					else if (Image_write(currentImage, name)) {
						ostream_insert(cerr, "Done."u8);
						endl(cerr);
					}
					break;
				}

			case 3:
				// A processing step that returns null leaves the current image in place, because
				// image_replace ignores null; ip_grey does this for a one-channel image.
				image_replace(ip_edge_detect(currentImage));
				break;

			case 4:
				image_replace(ip_grey(currentImage));
				break;

			case 5:
				{
					double alpha = 0.0;
					ostream_insert(cerr, "Alpha: "u8);
					// A read that fails leaves alpha unused and the image unchanged.
					istream_extract(cin, &alpha);
					if (ios_base_fail((std.ios_base*)ios_vbase(cin))) {
						ios_clear(ios_vbase(cin), 0, false);
						ostream_insert(cerr, "Alpha must be a number."u8);
						endl(cerr);
					}
					else {
						image_replace(ip_noisify(currentImage, alpha));
					}
					break;
				}

			case 6:
				image_replace(warp_emboss(currentImage));
				break;

			case 7:
				// Help and Quit are passed to the keyboard handler as the keys h and q.
				keyboard_func(104, 0, 0);
				break;

			case 8:
				keyboard_func(113, 0, 0);
				break;

			default:
				break;
		}
	}

	public static unsafe void image_open(sbyte* filename)
	{
		// A file that can't be read still yields an object; Image_good decides whether it replaces
		// the current image or is deleted here.
		Image* image = Image_ctor((Image*)@new(((uint)sizeof(Image))), filename);
		if (Image_good(image)) {
			image_replace(image);
		}
		else {
			Image_scalar_deleting_dtor(image, 1);
		}
	}

	// the image becomes the current one, and the window takes its size
	public static unsafe void image_replace(Image* image)
	{
		// A null image changes nothing and prints no Done.
		if ((image == null)) {
			return;
		}
		if ((currentImage != null)) {
			// The old image is freed; the new one is owned from here on.
			Image_scalar_deleting_dtor(currentImage, 1);
		}
		currentImage = image;
		reshape((*((int*)image)), (*((int*)(((nint)image) + 4))));
		// In text mode no GLUT window exists, so no redisplay is posted.
		if (!textMode) {
			glutPostRedisplay();
		}
		ostream_insert(cerr, "Done."u8);
		endl(cerr);
	}
}
