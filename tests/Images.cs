/*
 * Test helpers. Save writes the fixed 2×2 image to a path. Load pins a path and passes it to
 * BmpLoadFile as UTF-16. DrawOnWhite lends a GDI device context over a white 40×20 bitmap to a
 * callback and returns the bitmap.
 */
using System;
using System.Drawing;

/// <summary>
/// A named delegate is needed because pointer types cannot be generic type arguments, so
/// Action&lt;HDC__*&gt; is not allowed.
/// </summary>
internal unsafe delegate void Drawing(HDC__* hdc);

internal static unsafe class Images {
    public static string Save(System.Drawing.Imaging.ImageFormat format, string path = null) {
        // With no path given, GetTempFileName creates an empty temp file, and image.Save
        // overwrites it.
        path = path ?? System.IO.Path.GetTempFileName();
        using (var image = new Bitmap(2, 2)) {
            image.SetPixel(0, 0, Color.Red);
            image.SetPixel(1, 0, Color.Lime);
            image.SetPixel(0, 1, Color.Blue);
            image.SetPixel(1, 1, Color.Black);
            image.Save(path, format);
        }
        return path;
    }

    public static int Load(BMP* bmp, string path) {
        // Pinning a string yields a null-terminated UTF-16 buffer, and char and ushort are both 16
        // bits, so the cast keeps the data intact.
        fixed (char* name = path) {
            return Module1.BmpLoadFile(bmp, (ushort*)name);
        }
    }

    public static Bitmap DrawOnWhite(Drawing draw) {
        var target = new Bitmap(40, 20);
        using (var graphics = Graphics.FromImage(target)) {
            graphics.Clear(Color.White);
            IntPtr hdc = graphics.GetHdc();
            draw((HDC__*)hdc);
            // Releasing the HDC before the Graphics is disposed hands GDI's drawing back to
            // target.
            graphics.ReleaseHdc(hdc);
        }
        return target;
    }
}
