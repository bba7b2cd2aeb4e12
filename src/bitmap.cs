internal unsafe static partial class Module1 {
/// <summary>
/// Allocates a GCHandle with no target and stores its value as a 32-bit int in the first four bytes
/// at root. Every wrapper struct is exactly those four bytes.
/// </summary>
private static unsafe void NewHandle(void* root) {
    *(int*)root = (int)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
}

internal static unsafe WrpClrBitmap* WrapperInit(WrpClrBitmap* wrapper, ushort* fname) {
    // The handle slot is filled before loading, so the wrapper owns a handle even when loading
    // throws. Any exception is swallowed, and the wrapper is returned either way.
    NewHandle(wrapper);
    try {
        LoadBitmapFile(wrapper, fname);
    } catch (System.Exception) {
    }
    return wrapper;
}

internal static unsafe WrpClrBitmap* WrapperInit(WrpClrBitmap* wrapper, HBITMAP__* hbitmap) {
    NewHandle(wrapper);
    try {
        // FromHbitmap builds a GDI+ image from the GDI handle. Exceptions are swallowed as in the
        // file overload.
        ResetBitmap((msclr.BitmapAutoRoot*)wrapper, System.Drawing.Image.FromHbitmap((System.IntPtr)hbitmap));
    } catch (System.Exception) {
    }
    return wrapper;
}

internal static unsafe void WrapperDestroy(WrpClrBitmap* wrapper) {
    // The held image is reset to null before the handle slot is released, so the reset still goes
    // through a live handle.
    ResetBitmap((msclr.BitmapAutoRoot*)wrapper, null);
    FreeBitmapHandle((BitmapRoot*)wrapper);
}

internal static unsafe void WrapperDestroy(WrpClrBitmapData* wrapper) {
    // Unlike the bitmap overload, nothing is reset here; only the handle slot is freed.
    FreeBitmapDataHandle((BitmapDataRoot*)wrapper);
}

/// <summary>
/// Locks are counted. Only the first lock calls LockBits for the whole image, in ReadWrite mode and
/// the image's own pixel format, and caches Scan0. Later calls only raise the count. For example,
/// the first call goes from 0 to 1 and locks; the second goes from 1 to 2 and returns the same
/// pointer. An invalid BMP returns null.
/// </summary>
internal static unsafe void* BmpLock(BMP* bmp) {
    if (BmpIsValid(bmp) == 0) {
        return null;
    }
    if (*BmpLockCount(bmp) == 0) {
        System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
        System.Drawing.Rectangle whole = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
        // The lock data gets its own heap wrapper and handle and is kept in the BMP, so a later
        // unlock can find it.
        WrpClrBitmapData* lockData = (WrpClrBitmapData*)OperatorNew((uint)sizeof(WrpClrBitmapData));
        NewHandle(lockData);
        ResetBitmapData((msclr.BitmapDataAutoRoot*)lockData, bitmap.LockBits(whole, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat));
        *BmpLockData(bmp) = lockData;
        *BmpBits(bmp) = GetBitmapData((BitmapDataRoot*)lockData).Scan0.ToPointer();
    }
    *BmpLockCount(bmp) = *BmpLockCount(bmp) + 1;
    return *BmpBits(bmp);
}
}
