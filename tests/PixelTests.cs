/*
 * Checks Module1's numeric helpers: blending two weighted pixels, 8-bit rotates and the extents of
 * a WINDOWING block.
 */
using Xunit;

public unsafe class PixelTests {
    [Fact]
    public void CombinedPixelBlendsTwoPixels() {
        int r, g, b;
        double t;
        // The expected values match t = 1-(1-0.5)(1-0.5) = 0.75 and red = (200·0.5·0.5 +
        // 100·0.5)/0.75 ≈ 133. Green and blue give 25/0.75 ≈ 33.
        Module1.CombinedPixel(200, 0, 100, 0.5, 100, 50, 0, 0.5, &r, &g, &b, &t);
        Assert.Equal(0.75, t, 6);
        Assert.Equal(new[] { 133, 33, 33 }, new[] { r, g, b });
    }

    [Fact]
    public void CombinedPixelTooTransparentIsBlack() {
        // The outputs start at 9 to show the call overwrites them with black when both weights are
        // tiny.
        int r = 9, g = 9, b = 9;
        double t;
        Module1.CombinedPixel(255, 255, 255, 0.005, 255, 255, 255, 0.001, &r, &g, &b, &t);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { r, g, b });
        Assert.Equal(0d, t);
    }

    [Fact]
    public void RotatedBitsComeBackAtTheOtherEnd() {
        // 0x81 is 10000001. Rotating left by one wraps the top bit to bit 0, giving 0x03, and
        // rotating right wraps bit 0 to the top, giving 0xC0. The unchecked cast is needed because
        // 0x81 is outside the sbyte range.
        Assert.Equal(0x03, (byte)Module1._crotl(unchecked((sbyte)0x81), 1));
        Assert.Equal(0xC0, (byte)Module1._crotr(unchecked((sbyte)0x81), 1));
    }

    [Fact]
    public void WindowingExtentIsPositiveEitherWay() {
        double* w = stackalloc double[8];
        // Slots 4 and 6 give the width and slots 5 and 7 the height: |10-4| = 6 and |50-80| = 30.
        // Swapping 4 and 10 still gives 6.
        w[4] = 10; w[5] = 50; w[6] = 4; w[7] = 80;
        Assert.Equal(6d, Module1.WindowingWidth((WINDOWING*)w));
        Assert.Equal(30d, Module1.WindowingHeight((WINDOWING*)w));
        w[4] = 4; w[6] = 10;
        Assert.Equal(6d, Module1.WindowingWidth((WINDOWING*)w));
    }
}
