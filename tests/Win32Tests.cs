/*
 * Exercises Module1's versions of C runtime wide-string functions and Win32 calls: directories,
 * files, messages, text drawing, text metrics, GDI object queries and bitmap resources. .NET
 * strings are pinned and passed as null-terminated ushort pointers, and results are compared with
 * .NET's own answers or fixed expectations.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

public unsafe class Win32Tests {
    [Fact]
    public void FindInWideStrings() {
        fixed (char* text = "banana", nan = "nan", nab = "nab") {
            ushort* s = (ushort*)text;
            // In "banana" the first 'n' is at index 2, the last at index 4, and "nan" starts at 2.
            // Misses return null.
            Assert.Equal(2, Module1.wcschr(s, 'n') - s);
            Assert.Equal(4, Module1.wcsrchr(s, 'n') - s);
            Assert.Equal(2, Module1.wcsstr(s, (ushort*)nan) - s);
            Assert.True(Module1.wcschr(s, 'x') == null);
            Assert.True(Module1.wcsrchr(s, 'x') == null);
            Assert.True(Module1.wcsstr(s, (ushort*)nab) == null);
        }
    }

    [Fact]
    public void FormatWideString() {
        char* buffer = stackalloc char[64];
        long* args = stackalloc long[3];
        fixed (char* format = "%05d|%.2f|%-4s|%%", ok = "ok") {
            // Each variadic argument takes one 8-byte slot: the int, the double's bits written
            // through a pointer, then the string's address.
            args[0] = -42;
            *(double*)&args[1] = 2.5;
            args[2] = (long)ok;
            // "-0042|2.50|ok  |%" is 5+1+4+1+4+1+1 = 17 characters, so the count leaves out the
            // terminator. Reading the buffer back with new string(char*) relies on that terminator
            // being written.
            Assert.Equal(17, Module1.vswprintf((ushort*)buffer, (ushort*)format, (sbyte*)args));
        }
        Assert.Equal("-0042|2.50|ok  |%", new string(buffer));
    }

    [Fact]
    public void CurrentDirectoryAndItsShortBufferAnswer() {
        char* buffer = stackalloc char[4096];
        string expected = Environment.CurrentDirectory;
        Assert.Equal((uint)expected.Length, Module1.GetCurrentDirectory(4096, (ushort*)buffer));
        Assert.Equal(expected, new string(buffer));
        // A buffer too small for the path makes the call return the size it needs, which counts
        // the terminator.
        Assert.Equal((uint)expected.Length + 1, Module1.GetCurrentDirectory(1, (ushort*)buffer));
    }

    [Fact]
    public void MakeDirectoryAndDeleteFile() {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()), file = dir + "/file";
        fixed (char* d = dir, f = file) {
            // Creating an existing directory returns 0, and deleting a file that is already gone
            // returns 0. The directory itself is left in place.
            Assert.Equal(1, Module1.CreateDirectory((ushort*)d, null));
            Assert.Equal(0, Module1.CreateDirectory((ushort*)d, null));
            System.IO.File.WriteAllText(file, "x");
            Assert.Equal(1, Module1.DeleteFile((ushort*)f));
            Assert.Equal(0, Module1.DeleteFile((ushort*)f));
        }
        Assert.True(System.IO.Directory.Exists(dir));
        Assert.False(System.IO.File.Exists(file));
    }

    [Fact]
    public void SendMessageIsNotHandled() {
        // A made-up handle and message still get an answer of 0.
        Assert.Equal(0, Module1.SendMessage((HWND__*)0x10, 0x000C, 0, 0));
    }

    [Fact]
    public void MessageBoxAnswersItsFirstButton() {
        fixed (char* text = "Save changes?", caption = "Jalderio") {
            // The call returns without user input. The result depends on the style flag: 1 for 0x1
            // and 6 for 0x4.
            Assert.Equal(1, Module1.MessageBox(null, (ushort*)text, (ushort*)caption, 0x1));
            Assert.Equal(6, Module1.MessageBox(null, (ushort*)text, (ushort*)caption, 0x4));
        }
    }

    /// <summary>
    /// Counts pixels whose red value is below 128, either inside or outside the rectangle depending
    /// on within. On the white target these are the text's pixels.
    /// </summary>
    private static int Dark(Bitmap bitmap, Rectangle inside, bool within) {
        int count = 0;
        for (int y = 0; y < bitmap.Height; y++) {
            for (int x = 0; x < bitmap.Width; x++) {
                if (inside.Contains(x, y) == within && bitmap.GetPixel(x, y).R < 128) {
                    count++;
                }
            }
        }
        return count;
    }

    [Fact]
    public void DrawTextInsideTheRectangleAndMeasure() {
        int height = 0;
        tagRECT* rect = stackalloc tagRECT[1];
        int* r = (int*)rect;
        fixed (char* text = "HH") {
            ushort* s = (ushort*)text;
            r[0] = 2; r[1] = 2; r[2] = 30; r[3] = 18;
            // Length -1 makes DrawText read up to the terminator. Its return value, the text
            // height, is captured.
            Bitmap drawn = Images.DrawOnWhite(hdc => height = Module1.DrawText(hdc, s, -1, rect, 0));
            var inside = new Rectangle(2, 2, 28, 16);
            Assert.True(Dark(drawn, inside, true) > 10);
            Assert.Equal(0, Dark(drawn, inside, false));
            Assert.InRange(height, 10, 20);
            r[2] = 0; r[3] = 0;
            // With flag 0x400 nothing is drawn, and the rectangle is rewritten to the measured
            // extent: bottom becomes top plus height (2 + height) and right lands within 10 to 30.
            Bitmap measured = Images.DrawOnWhite(hdc => Assert.Equal(height, Module1.DrawText(hdc, s, 2, rect, 0x400)));
            Assert.Equal(0, Dark(measured, inside, true));
            Assert.Equal(2 + height, r[3]);
            Assert.InRange(r[2], 10, 30);
        }
    }

    [Fact]
    public void TextMetricsHeightIsAscentPlusDescent() {
        // 15 ints match the 60-byte struct: [0] height, [1] ascent, [2] descent, [7] weight.
        int* tm = stackalloc int[15];
        Images.DrawOnWhite(hdc => Assert.NotEqual(0, Module1.GetTextMetrics(hdc, (tagTEXTMETRICW*)tm)));
        Assert.InRange(tm[0], 13, 20);
        Assert.Equal(tm[0], tm[1] + tm[2]);
        Assert.Equal(400, tm[7]);
    }

    [Fact]
    public void DescribeAnHBitmap() {
        BMP bmp = default;
        Images.Load(&bmp, Images.Save(ImageFormat.Png));
        HBITMAP__* hbitmap = Module1.BmpGetHBitmap(&bmp);
        int* bitmap = stackalloc int[8];
        // A null buffer with size 0 asks for the required size. The filled ints 1 to 4 hold width,
        // height, bytes per row (2 pixels × 4 = 8), and bits per pixel in the high 16 bits.
        Assert.Equal(32, Module1.GetObject(hbitmap, 0, null));
        Assert.Equal(32, Module1.GetObject(hbitmap, 32, bitmap));
        Assert.Equal(new[] { 2, 2, 8, 32 }, new[] { bitmap[1], bitmap[2], bitmap[3], bitmap[4] >> 16 });
        Module1.BmpRelease(&bmp);
    }

    [Fact]
    public void LoadBitmapResourceFromNameDotBmp() {
        string name = "resource" + Guid.NewGuid().ToString("N");
        // The image is saved under a relative path, so "<name>.bmp" lands in the current
        // directory, where a resource lookup with a null instance finds it.
        Images.Save(ImageFormat.Bmp, name + ".bmp");
        BMP bmp = default;
        int w, h;
        fixed (char* resource = name, missing = "missing") {
            Assert.Equal(0, Module1.BmpLoadResource(&bmp, null, (ushort*)resource));
            Module1.BmpGetSize(&bmp, &w, &h);
            Assert.Equal(new[] { 2, 2 }, new[] { w, h });
            Assert.Equal(1, Module1.BmpLoadResource(&bmp, null, (ushort*)missing));
        }
        System.IO.File.Delete(name + ".bmp");
    }
}
