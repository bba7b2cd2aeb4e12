/*
 * Drives Module1's BMP API against files that Images.Save writes: a 2×2 image with red and lime on
 * the top row and blue and black below. Each test loads into a zeroed stack BMP and releases it at
 * the end. Drawing tests render onto a white target through Images.DrawOnWhite and check
 * individual pixels. Getters and setters return 1 for success, while load, resize and draw return
 * 0.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

public unsafe class BitmapTests {
    private static string Rgb(Color c) {
        return $"{c.R},{c.G},{c.B}";
    }

    [Fact]
    public void LoadFileAndAskAboutIt() {
        BMP bmp = default;
        Assert.Equal(0, Images.Load(&bmp, Images.Save(ImageFormat.Png)));
        int w, h, bits;
        Module1.BmpGetSize(&bmp, &w, &h);
        Module1.BmpGetBitsPerPixel(&bmp, &bits);
        // The 2×2 PNG reads back as 32 bits per pixel.
        Assert.Equal(new[] { 1, 2, 2, 32 }, new[] { Module1.BmpIsValid(&bmp), w, h, bits });
        Module1.BmpRelease(&bmp);
        Assert.Equal(0, Module1.BmpIsValid(&bmp));
    }

    [Fact]
    public void SetPixelIsReadBack() {
        BMP bmp = default;
        Images.Load(&bmp, Images.Save(ImageFormat.Png));
        uint colorref;
        Assert.Equal(1, Module1.BmpGetPixel(&bmp, 0, 0, &colorref));
        // Colours come back in Win32 COLORREF order with red in the low byte, so the red pixel at
        // (0,0) reads 0x0000FF.
        Assert.Equal(0x0000FFu, colorref);
        Assert.Equal(1, Module1.BmpSetPixel(&bmp, 1, 1, 0x123456));
        Module1.BmpGetPixel(&bmp, 1, 1, &colorref);
        Assert.Equal(0x123456u, colorref);
        Module1.BmpRelease(&bmp);
    }

    [Fact]
    public void ResizeChangesTheSize() {
        BMP bmp = default;
        Images.Load(&bmp, Images.Save(ImageFormat.Png));
        int w, h;
        Assert.Equal(0, Module1.BmpResize(&bmp, 5, 3));
        Module1.BmpGetSize(&bmp, &w, &h);
        Assert.Equal(new[] { 5, 3 }, new[] { w, h });
        Module1.BmpRelease(&bmp);
    }

    [Fact]
    public void TransparentColourLeavesTheTarget() {
        BMP bmp = default;
        BMP* p = &bmp;
        Images.Load(p, Images.Save(ImageFormat.Png));
        // In COLORREF order 0x0000FF is red, so the red pixel is skipped and (0,0) stays white,
        // while lime at (1,0) is drawn.
        Module1.BmpSetTransparent(p, 0x0000FF);
        Bitmap target = Images.DrawOnWhite(hdc => Module1.BmpDraw(p, hdc, 0, 0));
        Assert.Equal("255,255,255", Rgb(target.GetPixel(0, 0)));
        Assert.Equal("0,255,0", Rgb(target.GetPixel(1, 0)));
        Module1.BmpRelease(p);
    }

    [Fact]
    public void DrawAtAPointClippedAndStretched() {
        BMP bmp = default;
        BMP* p = &bmp;
        Images.Load(p, Images.Save(ImageFormat.Png));
        // At (3,3) the image covers pixels 3 and 4, so (2,2) and (5,5) stay white around it.
        Bitmap atPoint = Images.DrawOnWhite(hdc => Assert.Equal(0, Module1.BmpDraw(p, hdc, 3, 3)));
        Assert.Equal("255,255,255", Rgb(atPoint.GetPixel(2, 2)));
        Assert.Equal("255,0,0", Rgb(atPoint.GetPixel(3, 3)));
        Assert.Equal("0,0,0", Rgb(atPoint.GetPixel(4, 4)));
        Assert.Equal("255,255,255", Rgb(atPoint.GetPixel(5, 5)));
        // Only the image's right column comes through, landing at x=1, and column 0 stays white.
        Bitmap clipped = Images.DrawOnWhite(hdc => Assert.Equal(0, Module1.BmpDraw(p, hdc, 0, 0, 1, 0, 1, 2)));
        Assert.Equal("255,255,255", Rgb(clipped.GetPixel(0, 0)));
        Assert.Equal("0,255,0", Rgb(clipped.GetPixel(1, 0)));
        Assert.Equal("0,0,0", Rgb(clipped.GetPixel(1, 1)));
        Assert.Equal("255,255,255", Rgb(clipped.GetPixel(0, 1)));
        // Stretching 2×2 to 8×8 makes each source pixel about 4×4. So (1,1) falls in red, (5,5) in
        // black, and (9,9) outside the image. The thresholds allow for smoothing.
        Bitmap stretched = Images.DrawOnWhite(hdc => Assert.Equal(0, Module1.BmpDraw(p, hdc, 0, 0, 8, 8)));
        Color red = stretched.GetPixel(1, 1), black = stretched.GetPixel(5, 5), outside = stretched.GetPixel(9, 9);
        Assert.True(red.R > 200 && red.G < 100, Rgb(red));
        Assert.True(black.R < 50 && black.G < 50, Rgb(black));
        Assert.True(outside.G > 200, Rgb(outside));
        Module1.BmpRelease(p);
    }

    [Fact]
    public void HBitmapMakesTheSameBitmapBack() {
        BMP bmp = default, copy = default;
        // A BMP-format file is used this time. Lime reads as 0x00FF00 in either byte order.
        Images.Load(&bmp, Images.Save(ImageFormat.Bmp));
        HBITMAP__* hbitmap = Module1.BmpGetHBitmap(&bmp);
        Assert.Equal(0, Module1.BmpFromHBitmap(&copy, hbitmap));
        int w, h;
        uint colorref;
        Module1.BmpGetSize(&copy, &w, &h);
        Module1.BmpGetPixel(&copy, 1, 0, &colorref);
        Assert.Equal(new[] { 2, 2, 0x00FF00 }, new[] { w, h, (int)colorref });
        Module1.BmpRelease(&bmp);
        Module1.BmpRelease(&copy);
    }

    [Fact]
    public void PixelWrittenThroughLockedBits() {
        BMP bmp = default;
        Images.Load(&bmp, Images.Save(ImageFormat.Png));
        byte* bits = (byte*)Module1.BmpLock(&bmp);
        // A nested lock returns the cached pointer, and the two unlocks below balance the two
        // locks.
        Assert.True(Module1.BmpLock(&bmp) == bits);
        // 32-bit GDI+ pixels are stored blue, green, red, so these bytes make pixel (0,0) blue,
        // which reads as 0xFF0000.
        bits[0] = 255;
        bits[1] = 0;
        bits[2] = 0;
        Module1.BmpUnlock(&bmp);
        Module1.BmpUnlock(&bmp);
        uint colorref;
        Module1.BmpGetPixel(&bmp, 0, 0, &colorref);
        Assert.Equal(0xFF0000u, colorref);
        Module1.BmpRelease(&bmp);
    }

    [Fact]
    public void AllocatedBufferHoldsWhatIsWritten() {
        byte* buffer = (byte*)Module1.BmpAlloc(64);
        buffer[63] = 7;
        Assert.Equal(7, buffer[63]);
        Module1.BmpFreeMemory(buffer);
    }

    [Fact]
    public void MissingFileAndReleasedBitmapGiveInvalidAnswers() {
        BMP bmp = default;
        // A missing file makes the load report 1.
        Assert.Equal(1, Images.Load(&bmp, "/nonexistent/missing.png"));
        Images.Load(&bmp, Images.Save(ImageFormat.Png));
        // The bitmap is released while still locked. After that every query reports zero or
        // failure, and locking returns null.
        Module1.BmpLock(&bmp);
        Module1.BmpRelease(&bmp);
        int w, h, bits;
        uint colorref;
        Module1.BmpGetSize(&bmp, &w, &h);
        Module1.BmpGetBitsPerPixel(&bmp, &bits);
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Module1.BmpIsValid(&bmp), w, h, bits });
        Assert.Equal(0, Module1.BmpGetPixel(&bmp, 0, 0, &colorref));
        Assert.Equal(0, Module1.BmpSetPixel(&bmp, 0, 0, 0));
        Assert.Equal(1, Module1.BmpResize(&bmp, 4, 4));
        Assert.Equal(1, Module1.BmpDraw(&bmp, null, 0, 0));
        Assert.Equal(1, Module1.BmpDraw(&bmp, null, 0, 0, 0, 0, 1, 1));
        Assert.Equal(1, Module1.BmpDraw(&bmp, null, 0, 0, 1, 1));
        Assert.True(Module1.BmpLock(&bmp) == null);
    }
}
