/// <summary>
/// Loads the bitmap file named by the one argument, prints its size, bits per pixel and the pixel
/// (0, 0) value in hex, then releases it; returns 1 on bad usage or a failed load.
/// </summary>
internal static unsafe class Program {
    private static int Main(string[] args) {
        if (args.Length != 1) {
            System.Console.Error.WriteLine("usage: Example.exe IMAGE");
            return 1;
        }
        BMP bmp = default;
        // Pinning lets the UTF-16 path pass as a ushort pointer.
        fixed (char* path = args[0]) {
            if (Module1.BmpLoadFile(&bmp, (ushort*)path) != 0) {
                System.Console.Error.WriteLine("cannot load " + args[0]);
                return 1;
            }
        }
        int width, height, bits;
        uint colorref;
        Module1.BmpGetSize(&bmp, &width, &height);
        Module1.BmpGetBitsPerPixel(&bmp, &bits);
        Module1.BmpGetPixel(&bmp, 0, 0, &colorref);
        System.Console.WriteLine("width {0}, height {1}, {2} bits per pixel, pixel (0, 0) 0x{3:X6}", width, height, bits, colorref);
        Module1.BmpRelease(&bmp);
        return 0;
    }
}
