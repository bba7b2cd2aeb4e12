internal unsafe static partial class Module1 {
#region Methods
[System.Runtime.InteropServices.DllImportAttribute("gdi32.dll", EntryPoint = "GetObjectW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int GetObjectW(void* p0, int p1, void* p2);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe MASK* MaskListGet(MASK_LIST* p0, int p1);
[System.Runtime.InteropServices.DllImportAttribute("libc", EntryPoint = "malloc")]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void* OperatorNew(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilGetInteger", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern int ilGetInteger(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilOriginFunc", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern byte ilOriginFunc(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("libc", EntryPoint = "free")]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void OperatorDelete(void* p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilCopyPixels", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe uint ilCopyPixels(uint p0, uint p1, uint p2, uint p3, uint p4, uint p5, uint p6, uint p7, void* p8);
[System.Runtime.InteropServices.DllImportAttribute("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int DeleteObject(void* p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilInit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern void ilInit();
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe ushort* LmStringGetText(LMSTRING* p0);
[System.Runtime.InteropServices.DllImportAttribute("msvcrt.dll", EntryPoint = "wcsstr", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe ushort* NativeWcsstr(ushort* p0, ushort* p1);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilDeleteImages", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe void ilDeleteImages(uint p0, uint* p1);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilEnable", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern byte ilEnable(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilLoadImage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe byte ilLoadImage(ushort* p0);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "LoadBitmapW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe HBITMAP__* LoadBitmapW(HINSTANCE__* p0, ushort* p1);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilConvertImage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern byte ilConvertImage(uint p0, uint p1);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilBindImage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern void ilBindImage(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("msvcrt.dll", EntryPoint = "_wtoi", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int _wtoi(ushort* p0);
[System.Runtime.InteropServices.DllImportAttribute("libc", EntryPoint = "malloc")]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void* OperatorNewArray(uint p0);
[System.Runtime.InteropServices.DllImportAttribute("DevIL.dll", EntryPoint = "ilGenImages", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe void ilGenImages(uint p0, uint* p1);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "SendMessageW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int SendMessageW(HWND__* p0, uint p1, uint p2, int p3);
[System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint = "GetCurrentDirectoryW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe uint GetCurrentDirectoryW(uint p0, ushort* p1);
[System.Runtime.InteropServices.DllImportAttribute("msvcrt.dll", EntryPoint = "wcsrchr", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe ushort* NativeWcsrchr(ushort* p0, ushort p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe int ListDelete(LIST* p0, LNODE* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe int ListDeleteFrom(LIST* p0, LNODE* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void ListErase(LIST* p0);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "MessageBoxW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int MessageBoxW(HWND__* p0, ushort* p1, ushort* p2, uint p3);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe int HugeListInsert(HUGELIST* p0, HUGELNODE* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe int HugeListDelete(HUGELIST* p0, HUGELNODE* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe HUGELNODE* HugeListGet(HUGELIST* p0, int p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void HugeListErase(HUGELIST* p0);
[System.Runtime.InteropServices.DllImportAttribute("msvcrt.dll", EntryPoint = "wcschr", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe ushort* NativeWcschr(ushort* p0, ushort p1);
[System.Runtime.InteropServices.DllImportAttribute("gdi32.dll", EntryPoint = "GetTextMetricsW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int GetTextMetricsW(HDC__* p0, tagTEXTMETRICW* p1);
[System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint = "DeleteFileW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int DeleteFileW(ushort* p0);
[System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint = "CreateDirectoryW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int CreateDirectoryW(ushort* p0, _SECURITY_ATTRIBUTES* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe LMSTRING* LmStringAssign(LMSTRING* p0, LMSTRING* p1);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void LmStringKill(LMSTRING* p0);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "DrawTextW", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int DrawTextW(HDC__* p0, ushort* p1, int p2, tagRECT* p3, uint p4);
[System.Runtime.InteropServices.DllImportAttribute("msvcrt.dll", EntryPoint = "_vswprintf", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int _vswprintf(ushort* p0, ushort* p1, sbyte* p2);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "GetParent", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe HWND__* GetParent(HWND__* p0);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "IsWindowEnabled", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int IsWindowEnabled(HWND__* p0);
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
internal static extern unsafe void ListDestroy(LIST* p0);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "EnableWindow", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe int EnableWindow(HWND__* p0, int p1);
[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "GetWindow", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern unsafe HWND__* GetWindow(HWND__* p0, uint p1);
[System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
[System.Security.SuppressUnmanagedCodeSecurityAttribute]
[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
internal static extern void Sleep(uint p0);

internal static unsafe int GetObject(void* h, int c, void* pv) {
    return GetObjectW(h, c, pv);
}

/// <summary>
/// Rotates the 8-bit value c left by n bits. It copies the byte into all four bytes of a 32-bit
/// word and rotates the whole word. Because the pattern repeats every 8 bits, the low byte comes
/// out the same as an 8-bit rotation. For example, c = 0x81 and n = 1 gives 0x81818181 rotated to
/// 0x03030303, so the result is 0x03.
/// </summary>
internal static sbyte _crotl(sbyte c, int n) {
    uint value = (byte)c;
    // Replicating the byte means the bits shifted off one end of the word come back in from the
    // other end with the right values. The low byte then never depends on zero fill.
    uint repeated = ((value << 8 | value) << 8 | value) << 8 | value;
    // Masking with 31 keeps the shift in range for a 32-bit rotate. Since the word repeats every 8
    // bits, n = 9 gives the same byte as n = 1. When n is 0, the shift by 32 is masked by C# to a
    // shift of 0, so c comes back unchanged.
    uint shift = (uint)(n & 31);
    return (sbyte)(repeated << (int)shift | repeated >> (32 - (int)shift));
}

/// <summary>
/// This is the right-rotate twin of _crotl and uses the same trick of replicating the byte. For
/// example, c = 0x81 and n = 1 turns 0x81818181 into 0xC0C0C0C0, so the result is 0xC0.
/// </summary>
internal static sbyte _crotr(sbyte c, int n) {
    uint value = (byte)c;
    uint repeated = ((value << 8 | value) << 8 | value) << 8 | value;
    uint shift = (uint)(n & 31);
    return (sbyte)(repeated >> (int)shift | repeated << (32 - (int)shift));
}

/// <summary>
/// Forwards to msvcrt wcsstr. It returns a pointer into _Str at the first match of _SubStr, or null
/// if there is none. Both strings must be null-terminated UTF-16.
/// </summary>
internal static unsafe ushort* wcsstr(ushort* _Str, ushort* _SubStr) {
    return NativeWcsstr(_Str, _SubStr);
}

/// <summary>
/// Each of the four Bmp* accessors fixes one field of the BMP layout in pointer-sized steps. The
/// bitmap wrapper sits at one pointer width, the lock count at two, the lock-data wrapper at three
/// and the raw bits pointer at four. With 8-byte pointers, for example, the lock count is read from
/// byte 16.
/// </summary>
private static unsafe WrpClrBitmap** BmpBitmap(BMP* bmp) {
    return (WrpClrBitmap**)((byte*)bmp + sizeof(void*));
}

private static unsafe int* BmpLockCount(BMP* bmp) {
    return (int*)((byte*)bmp + 2 * sizeof(void*));
}

private static unsafe WrpClrBitmapData** BmpLockData(BMP* bmp) {
    return (WrpClrBitmapData**)((byte*)bmp + 3 * sizeof(void*));
}

private static unsafe void** BmpBits(BMP* bmp) {
    return (void**)((byte*)bmp + 4 * sizeof(void*));
}

/// <summary>
/// Replaces the wrapped bitmap with a scaled copy of itself. The copy keeps the original pixel
/// format. It does nothing when the wrapper holds no bitmap.
/// </summary>
internal static unsafe void ResizeBitmap(WrpClrBitmap* bitmap, int width, int height) {
    if (GetBitmap((BitmapRoot*)bitmap) != null) {
        int currentWidth = GetBitmap((BitmapRoot*)bitmap).Width;
        int currentHeight = GetBitmap((BitmapRoot*)bitmap).Height;
        // A request for the current size returns without allocating anything, so the bitmap object
        // stays the same.
        if (currentWidth != width || currentHeight != height) {
            System.Drawing.Bitmap source = GetBitmap((BitmapRoot*)bitmap);
            System.Drawing.Bitmap resized = new System.Drawing.Bitmap(width, height, source.PixelFormat);
            // The old image must be drawn into the new one before ResetBitmap runs, because
            // ResetBitmap disposes the previous bitmap once the handle is retargeted.
            System.Drawing.Graphics.FromImage(resized).DrawImage(GetBitmap((BitmapRoot*)bitmap), 0, 0, width, height);
            ResetBitmap((msclr.BitmapAutoRoot*)bitmap, resized);
        }
    }
}

/// <summary>
/// Loads an image file into the wrapper. It reads the whole file into a byte array first, then
/// decodes it from a MemoryStream, so the FileStream is closed before decoding starts. The decoded
/// bitmap goes through ResetBitmap, which disposes any bitmap the wrapper held before.
/// </summary>
internal static unsafe void LoadBitmapFile(WrpClrBitmap* bitmap, ushort* filename) {
    System.IO.FileStream file = new System.IO.FileStream(System.Runtime.InteropServices.Marshal.PtrToStringUni((System.IntPtr)filename), System.IO.FileMode.Open, System.IO.FileAccess.Read);
    int length = (int)file.Length;
    byte[] data = new byte[length];
    file.Read(data, 0, length);
    file.Flush();
    file.Close();
    // Decoding from an in-memory copy means the file handle opened above is already released by
    // the time System.Drawing.Bitmap parses the data.
    System.IO.MemoryStream memory = new System.IO.MemoryStream(data);
    System.Drawing.Bitmap loaded = new System.Drawing.Bitmap(memory);
    ResetBitmap((msclr.BitmapAutoRoot*)bitmap, loaded);
    memory.Flush();
    memory.Close();
}

/// <summary>
/// Returns a BMP to its empty state. Any outstanding pixel lock is undone first, whatever the lock
/// count is. Then the lock count and bits pointer are cleared, and finally the bitmap wrapper is
/// destroyed and freed. The load functions call this before building a new wrapper, so loading into
/// a used BMP does not leave the old bitmap behind.
/// </summary>
internal static unsafe void BmpRelease(BMP* bmp) {
    // UnlockBits is only called when the count says a lock is held. This keeps an unlocked bitmap
    // from being unlocked.
    if (*BmpLockCount(bmp) != 0) {
        System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
        System.Drawing.Imaging.BitmapData data = GetBitmapData((BitmapDataRoot*)*BmpLockData(bmp));
        bitmap.UnlockBits(data);
        WrpClrBitmapData* lockData = *BmpLockData(bmp);
        if (lockData != null) {
            WrapperDestroy(lockData);
            OperatorDelete(lockData);
        }
    }
    *BmpLockCount(bmp) = 0;
    *BmpBits(bmp) = null;
    // The bitmap wrapper is torn down only after the unlock above, because UnlockBits needs the
    // bitmap still reachable through this wrapper.
    WrpClrBitmap* wrapper = *BmpBitmap(bmp);
    if (wrapper != null) {
        WrapperDestroy(wrapper);
        OperatorDelete(wrapper);
    }
    *BmpBitmap(bmp) = null;
}

/// <summary>
/// Returns 1 only when the BMP has a wrapper and that wrapper's handle currently targets a bitmap.
/// It returns 0 in every other case. Every function below that checks validity relies on this.
/// </summary>
internal static unsafe int BmpIsValid(BMP* bmp) {
    WrpClrBitmap* wrapper = *BmpBitmap(bmp);
    if (wrapper == null) {
        return 0;
    }
    if (GetBitmap((BitmapRoot*)wrapper) != null) {
        return 1;
    }
    return 0;
}

/// <summary>
/// The outputs are zeroed first, so an empty BMP reports a size of 0 by 0 instead of leaving the
/// caller's values untouched.
/// </summary>
internal static unsafe void BmpGetSize(BMP* bmp, int* width, int* height) {
    *width = 0;
    *height = 0;
    if (BmpIsValid(bmp) != 0) {
        System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
        *width = bitmap.Width;
        *height = bitmap.Height;
    }
}

/// <summary>
/// Draws the bitmap at its own size with its top-left corner at (x, y) on the device context. It
/// returns 0 on success and 1 when there is no bitmap. That is the opposite convention from
/// BmpIsValid and BmpGetPixel, where 1 means success.
/// </summary>
internal static unsafe int BmpDraw(BMP* bmp, HDC__* hdc, int x, int y) {
    if (BmpIsValid(bmp) == 0) {
        return 1;
    }
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Graphics.FromHdc((System.IntPtr)hdc).DrawImage(bitmap, x, y);
    return 0;
}

/// <summary>
/// Draws at natural size, but only the area inside the clip rectangle is painted. It returns 0 on
/// success and 1 when the BMP is empty.
/// </summary>
internal static unsafe int BmpDraw(BMP* bmp, HDC__* hdc, int x, int y, int clipx, int clipy, int clipw, int cliph) {
    if (BmpIsValid(bmp) == 0) {
        return 1;
    }
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc((System.IntPtr)hdc);
    // The clip is given in the device context's coordinates and does not depend on x and y. For
    // example, drawing at (0, 0) with clip (10, 10, 20, 20) paints only the 20 by 20 square
    // starting at (10, 10).
    System.Drawing.Rectangle clip = new System.Drawing.Rectangle(clipx, clipy, clipw, cliph);
    graphics.SetClip(clip);
    graphics.DrawImage(bitmap, x, y);
    return 0;
}

/// <summary>
/// Draws the bitmap stretched or shrunk into a w by h rectangle at (x, y). It returns 0 on success
/// and 1 when the BMP is empty.
/// </summary>
internal static unsafe int BmpDraw(BMP* bmp, HDC__* hdc, int x, int y, int w, int h) {
    if (BmpIsValid(bmp) == 0) {
        return 1;
    }
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Graphics.FromHdc((System.IntPtr)hdc).DrawImage(bitmap, x, y, w, h);
    return 0;
}

/// <summary>
/// Replaces the BMP's bitmap with one loaded from the named file. It returns 0 on success and 1
/// when no bitmap results, in which case the BMP is left without a wrapper.
/// </summary>
internal static unsafe int BmpLoadFile(BMP* bmp, ushort* fname) {
    BmpRelease(bmp);
    WrpClrBitmap* wrapper;
    // The wrapper is built in two steps: raw malloc storage, then WrapperInit. If the allocation
    // returns null, the wrapper stays null and WrapperInit is never called.
    WrpClrBitmap* memory = (WrpClrBitmap*)OperatorNew((uint)sizeof(WrpClrBitmap));
    bool constructed = false;
    try {
        wrapper = memory != null ? WrapperInit(memory, fname) : null;
        constructed = true;
    } finally {
        if (!constructed) {
            OperatorDelete(memory);
        }
    }
    *BmpBitmap(bmp) = wrapper;
    // When construction produced no bitmap, the wrapper slot is cleared again. Later calls then
    // see an empty BMP through BmpIsValid.
    if (GetBitmap((BitmapRoot*)wrapper) == null) {
        OperatorDelete(*BmpBitmap(bmp));
        *BmpBitmap(bmp) = null;
        return 1;
    }
    return 0;
}

/// <summary>
/// Scales the held bitmap to new_w by new_h through ResizeBitmap. It returns 0 on success and 1
/// when the BMP is empty.
/// </summary>
internal static unsafe int BmpResize(BMP* bmp, int new_w, int new_h) {
    if (BmpIsValid(bmp) == 0) {
        return 1;
    }
    ResizeBitmap(*BmpBitmap(bmp), new_w, new_h);
    return 0;
}

/// <summary>
/// Builds the BMP's bitmap from a GDI bitmap handle, using the same allocate, construct and verify
/// steps as BmpLoadFile. It returns 0 on success and 1 on failure. The passed handle is not deleted
/// here, so the caller keeps it.
/// </summary>
internal static unsafe int BmpFromHBitmap(BMP* bmp, HBITMAP__* hbitmap) {
    BmpRelease(bmp);
    WrpClrBitmap* wrapper;
    WrpClrBitmap* memory = (WrpClrBitmap*)OperatorNew((uint)sizeof(WrpClrBitmap));
    bool constructed = false;
    try {
        wrapper = memory != null ? WrapperInit(memory, hbitmap) : null;
        constructed = true;
    } finally {
        if (!constructed) {
            OperatorDelete(memory);
        }
    }
    *BmpBitmap(bmp) = wrapper;
    if (GetBitmap((BitmapRoot*)wrapper) == null) {
        OperatorDelete(*BmpBitmap(bmp));
        *BmpBitmap(bmp) = null;
        return 1;
    }
    return 0;
}

/// <summary>
/// Loads a bitmap resource from the module instance and wraps it. It returns 1 when LoadBitmapW
/// finds nothing or no bitmap results, and 0 on success.
/// </summary>
internal static unsafe int BmpLoadResource(BMP* bmp, HINSTANCE__* instance, ushort* resource) {
    BmpRelease(bmp);
    HBITMAP__* hbitmap = LoadBitmapW(instance, resource);
    if (hbitmap == null) {
        return 1;
    }
    WrpClrBitmap* wrapper;
    WrpClrBitmap* memory = (WrpClrBitmap*)OperatorNew((uint)sizeof(WrpClrBitmap));
    bool constructed = false;
    try {
        wrapper = memory != null ? WrapperInit(memory, hbitmap) : null;
        constructed = true;
    } finally {
        if (!constructed) {
            OperatorDelete(memory);
        }
    }
    *BmpBitmap(bmp) = wrapper;
    if (GetBitmap((BitmapRoot*)wrapper) == null) {
        OperatorDelete(*BmpBitmap(bmp));
        *BmpBitmap(bmp) = null;
        DeleteObject(hbitmap);
        return 1;
    }
    // The GDI handle from LoadBitmapW belongs to this function, so it is deleted on both the
    // failure and the success path once the wrapper has been built from it.
    DeleteObject(hbitmap);
    return 0;
}

/// <summary>
/// Makes every pixel of the given colour transparent. The colour arrives as a Win32 COLORREF and is
/// converted by ColorTranslator.FromWin32. There is no BmpIsValid check, so the BMP must already
/// hold a bitmap.
/// </summary>
internal static unsafe void BmpSetTransparent(BMP* bmp, uint colorref) {
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Color color = System.Drawing.ColorTranslator.FromWin32((int)colorref);
    bitmap.MakeTransparent(color);
}

/// <summary>
/// Returns a new GDI bitmap handle made from the held bitmap. Transparent areas are composited onto
/// opaque white. The caller owns the returned handle and must release it with DeleteObject. The BMP
/// must hold a bitmap.
/// </summary>
internal static unsafe HBITMAP__* BmpGetHBitmap(BMP* bmp) {
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Color background = System.Drawing.Color.FromArgb(255, 255, 255, 255);
    return (HBITMAP__*)bitmap.GetHbitmap(background).ToPointer();
}

/// <summary>
/// Writes the bit depth of the held bitmap's pixel format, for example 24 for Format24bppRgb or 32
/// for Format32bppArgb. It writes 0 when the BMP is empty.
/// </summary>
internal static unsafe void BmpGetBitsPerPixel(BMP* bmp, int* bits) {
    if (BmpIsValid(bmp) == 0) {
        *bits = 0;
    } else {
        System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
        *bits = System.Drawing.Image.GetPixelFormatSize(bitmap.PixelFormat);
    }
}

/// <summary>
/// Allocates raw memory through malloc. Blocks from here must be released with BmpFreeMemory or
/// OperatorDelete, which both call free.
/// </summary>
internal static unsafe void* BmpAlloc(uint size) {
    return OperatorNewArray(size);
}

internal static unsafe void BmpFreeMemory(void* ptr) {
    OperatorDelete(ptr);
}

/// <summary>
/// Undoes one level of locking. UnlockBits runs only when the count reaches zero, and at that point
/// the lock-data wrapper is destroyed and the bits pointer cleared. For example, after two locks
/// the first unlock only lowers the count from 2 to 1.
/// </summary>
internal static unsafe void BmpUnlock(BMP* bmp) {
    if (BmpIsValid(bmp) != 0) {
        *BmpLockCount(bmp) = *BmpLockCount(bmp) - 1;
        if (*BmpLockCount(bmp) == 0) {
            System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
            System.Drawing.Imaging.BitmapData data = GetBitmapData((BitmapDataRoot*)*BmpLockData(bmp));
            bitmap.UnlockBits(data);
            WrpClrBitmapData* lockData = *BmpLockData(bmp);
            if (lockData != null) {
                WrapperDestroy(lockData);
                OperatorDelete(lockData);
            }
            *BmpBits(bmp) = null;
        }
    }
}

/// <summary>
/// Clamps a colour channel to the 0 to 255 range. For example, -5 becomes 0, 300 becomes 255 and
/// 128 is kept.
/// </summary>
private static int ClampChannel(int value) {
    if (value < 0) {
        return 0;
    }
    return value <= 255 ? value : 255;
}

/// <summary>
/// Composites colour 2 with opacity t2 over colour 1 with opacity t1. The combined opacity is 1 -
/// (1 - t1)(1 - t2), and each channel is the opacity-weighted sum divided by that combined opacity.
/// For example, r1 = 200, t1 = 0.5, r2 = 100 and t2 = 0.5 give t3 = 0.75 and r3 = (50 + 50) / 0.75,
/// which truncates to 133.
/// </summary>
internal static unsafe void CombinedPixel(int r1, int g1, int b1, double t1, int r2, int g2, int b2, double t2, int* r3, int* g3, int* b3, double* t3) {
    double remaining = 1d - t2;
    double combined = 1d - (1d - t1) * remaining;
    *t3 = combined;
    // A combined opacity above 1 is capped at 1 before the division. Anything at or below 0.008
    // counts as fully transparent: black and 0 are returned, which also avoids dividing by a
    // near-zero t3.
    if (combined > 1d) {
        *t3 = 1d;
    } else if (combined <= 0.008) {
        *r3 = 0;
        *g3 = 0;
        *b3 = 0;
        *t3 = 0d;
        return;
    }
    // When a channel of colour 1 is zero, the shortened formula gives the same value as the
    // general one, since the r1 term would be zero anyway.
    if (r1 == 0) {
        *r3 = (int)(r2 * t2 / *t3);
    } else {
        *r3 = (int)((r1 * t1 * remaining + r2 * t2) / *t3);
    }
    if (g1 == 0) {
        *g3 = (int)(g2 * t2 / *t3);
    } else {
        *g3 = (int)((g1 * t1 * remaining + g2 * t2) / *t3);
    }
    if (b1 == 0) {
        *b3 = (int)(b2 * t2 / *t3);
    } else {
        *b3 = (int)((b1 * t1 * remaining + b2 * t2) / *t3);
    }
    *r3 = ClampChannel(*r3);
    *g3 = ClampChannel(*g3);
    *b3 = ClampChannel(*b3);
}

/// <summary>
/// Reads one pixel and packs it as a COLORREF in the form 0x00BBGGRR. For example, R = 0x12, G =
/// 0x34 and B = 0x56 give 0x00563412, and the alpha channel is dropped. It returns 1 on success and
/// 0 when the BMP is empty. Coordinates outside the bitmap make GetPixel throw.
/// </summary>
internal static unsafe int BmpGetPixel(BMP* bmp, int x, int y, uint* colorref) {
    if (BmpIsValid(bmp) == 0) {
        return 0;
    }
    System.Drawing.Color color = GetBitmap((BitmapRoot*)*BmpBitmap(bmp)).GetPixel(x, y);
    *colorref = (uint)color.R | ((uint)color.G | ((uint)color.B << 8)) << 8;
    return 1;
}

/// <summary>
/// Writes one pixel from a COLORREF, using ColorTranslator.FromWin32 to turn it into a Color. It
/// returns 1 on success and 0 when the BMP is empty.
/// </summary>
internal static unsafe int BmpSetPixel(BMP* bmp, int x, int y, uint colorref) {
    if (BmpIsValid(bmp) == 0) {
        return 0;
    }
    System.Drawing.Bitmap bitmap = GetBitmap((BitmapRoot*)*BmpBitmap(bmp));
    System.Drawing.Color color = System.Drawing.ColorTranslator.FromWin32((int)colorref);
    bitmap.SetPixel(x, y, color);
    return 1;
}

/// <summary>
/// Treats the first 32 bits at root as a GCHandle value and frees that handle. It then zeroes the
/// slot so the slot no longer names the freed handle.
/// </summary>
[System.Diagnostics.DebuggerStepThroughAttribute]
[System.Security.SecurityCriticalAttribute]
internal static unsafe void FreeBitmapHandle(BitmapRoot* root) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Free();
    *(int*)root = 0;
}

/// <summary>
/// Reads the 32-bit GCHandle value stored at root and returns the handle's target as a Bitmap. A
/// handle whose target was set to null yields null, which is what BmpIsValid and ResizeBitmap test
/// for.
/// </summary>
[System.Security.SecuritySafeCriticalAttribute]
internal static unsafe System.Drawing.Bitmap GetBitmap(BitmapRoot* root) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    return (System.Drawing.Bitmap)handle.Target;
}

/// <summary>
/// Does the same as FreeBitmapHandle, but for the slot that holds the BitmapData handle.
/// </summary>
[System.Security.SecurityCriticalAttribute]
[System.Diagnostics.DebuggerStepThroughAttribute]
internal static unsafe void FreeBitmapDataHandle(BitmapDataRoot* root) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Free();
    *(int*)root = 0;
}

/// <summary>
/// Returns the BitmapData that the GCHandle stored at root points to. BmpRelease and BmpUnlock pass
/// the result to UnlockBits.
/// </summary>
[System.Security.SecuritySafeCriticalAttribute]
internal static unsafe System.Drawing.Imaging.BitmapData GetBitmapData(BitmapDataRoot* root) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    return (System.Drawing.Imaging.BitmapData)handle.Target;
}

/// <summary>
/// Points the handle at _new_ptr, disposing the bitmap it held before unless that is the same
/// object. Passing the current bitmap again does nothing, so it is never disposed while still in
/// use.
/// </summary>
internal static unsafe void ResetBitmap(msclr.BitmapAutoRoot* root, System.Drawing.Bitmap _new_ptr) {
    if (GetBitmap((BitmapRoot*)root) != _new_ptr) {
        if (GetBitmap((BitmapRoot*)root) != null) {
            GetBitmap((BitmapRoot*)root).Dispose();
        }
        SetBitmap((BitmapRoot*)root, _new_ptr);
    }
}

/// <summary>
/// Retargets the handle only when the object changes. Unlike ResetBitmap, the previous BitmapData
/// is not disposed, because BitmapData has no Dispose.
/// </summary>
internal static unsafe void ResetBitmapData(msclr.BitmapDataAutoRoot* root, System.Drawing.Imaging.BitmapData _new_ptr) {
    if (GetBitmapData((BitmapDataRoot*)root) != _new_ptr) {
        SetBitmapData((BitmapDataRoot*)root, _new_ptr);
    }
}

/// <summary>
/// Changes the target of the existing GCHandle instead of allocating a new one. The slot must
/// therefore already hold an allocated handle. The same root is returned so calls can be chained.
/// </summary>
[System.Diagnostics.DebuggerStepThroughAttribute]
[System.Security.SecurityCriticalAttribute]
internal static unsafe BitmapRoot* SetBitmap(BitmapRoot* root, System.Drawing.Bitmap target) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Target = target;
    return root;
}

/// <summary>
/// Does the same as SetBitmap, but for the BitmapData handle slot.
/// </summary>
[System.Diagnostics.DebuggerStepThroughAttribute]
[System.Security.SecurityCriticalAttribute]
internal static unsafe BitmapDataRoot* SetBitmapData(BitmapDataRoot* root, System.Drawing.Imaging.BitmapData target) {
    System.IntPtr pointer = new System.IntPtr(*(int*)root);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Target = target;
    return root;
}

/// <summary>
/// Returns the absolute difference between the doubles at byte offsets 32 and 48 of the WINDOWING
/// block. For example, 10.0 and 4.0 give 6.0 whichever of the two is larger.
/// </summary>
internal static unsafe double WindowingWidth(WINDOWING* windowing) {
    double span = *(double*)((byte*)windowing + 48) - *(double*)((byte*)windowing + 32);
    if (span > 0d) {
        return span;
    }
    return -span;
}

/// <summary>
/// Works like WindowingWidth, using the doubles at byte offsets 40 and 56. For example, 2.5 and 7.5
/// give 5.0.
/// </summary>
internal static unsafe double WindowingHeight(WINDOWING* windowing) {
    double span = *(double*)((byte*)windowing + 56) - *(double*)((byte*)windowing + 40);
    if (span > 0d) {
        return span;
    }
    return -span;
}

/// <summary>
/// Forwards to SendMessageW with the parameters declared here. Here wParam is a 32-bit unsigned
/// value and lParam a 32-bit signed value.
/// </summary>
internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam) {
    return SendMessageW(hWnd, Msg, wParam, lParam);
}

/// <summary>
/// Forwards to msvcrt wcschr. It returns a pointer to the first _Ch in _Str, or null if there is
/// none. wcsrchr below finds the last one instead.
/// </summary>
internal static unsafe ushort* wcschr(ushort* _Str, ushort _Ch) {
    return NativeWcschr(_Str, _Ch);
}

internal static unsafe ushort* wcsrchr(ushort* _Str, ushort _Ch) {
    return NativeWcsrchr(_Str, _Ch);
}

internal static unsafe uint GetCurrentDirectory(uint nBufferLength, ushort* lpBuffer) {
    return GetCurrentDirectoryW(nBufferLength, lpBuffer);
}

internal static unsafe int MessageBox(HWND__* hWnd, ushort* lpText, ushort* lpCaption, uint uType) {
    return MessageBoxW(hWnd, lpText, lpCaption, uType);
}

/// <summary>
/// Reads the element count stored two pointer widths into a LIST. The enable-tree loops call it on
/// every pass, so the count is read again each time instead of being cached.
/// </summary>
internal static unsafe int ListCount(LIST* list) {
    return *(int*)((byte*)list + 2 * sizeof(void*));
}

internal static unsafe int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm) {
    return GetTextMetricsW(hdc, lptm);
}

internal static unsafe int CreateDirectory(ushort* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes) {
    return CreateDirectoryW(lpPathName, lpSecurityAttributes);
}

internal static unsafe int DeleteFile(ushort* lpFileName) {
    return DeleteFileW(lpFileName);
}

internal static unsafe int DrawText(HDC__* hdc, ushort* lpchText, int cchText, tagRECT* lprc, uint format) {
    return DrawTextW(hdc, lpchText, cchText, lprc, format);
}

internal static unsafe int vswprintf(ushort* _String, ushort* _Format, sbyte* _Ap) {
    return _vswprintf(_String, _Format, _Ap);
}

/// <summary>
/// Fetches node index by treating the tree as a plain LIST and casting the element to an
/// enable-window node.
/// </summary>
internal static unsafe lutl_EnableWindowNode* EnableTreeGetNode(lutl_EnableWindowTree* tree, int index) {
    return (lutl_EnableWindowNode*)ListGet((LIST*)tree, index);
}

/// <summary>
/// Copies the source list into tree through ListAssign and returns tree, so the call can be used
/// like an assignment.
/// </summary>
internal static unsafe lutl_EnableWindowTree* EnableTreeAssign(lutl_EnableWindowTree* tree, lutl_EnableWindowTree* source) {
    ListAssign((LIST*)tree, (LIST*)source);
    return tree;
}

/// <summary>
/// The node keeps its window handle two pointer widths in and its saved enabled state three pointer
/// widths in. EnableNodeSet and EnableNodeRestore read both through these accessors.
/// </summary>
private static unsafe HWND__** NodeWindow(lutl_EnableWindowNode* node) {
    return (HWND__**)((byte*)node + 2 * sizeof(void*));
}

private static unsafe int* NodeSavedState(lutl_EnableWindowNode* node) {
    return (int*)((byte*)node + 3 * sizeof(void*));
}

/// <summary>
/// Enables or disables the node's window. EnableWindow is called only when IsWindowEnabled differs
/// from the requested state. A node with a null window is skipped.
/// </summary>
internal static unsafe void EnableNodeSet(lutl_EnableWindowNode* node, int bEnabled) {
    HWND__* hwnd = *NodeWindow(node);
    if (hwnd != null && IsWindowEnabled(hwnd) != bEnabled) {
        EnableWindow(*NodeWindow(node), bEnabled);
    }
}

/// <summary>
/// Returns the node's window to the enabled state recorded in the node, again calling EnableWindow
/// only on a mismatch. A node with a null window is left alone.
/// </summary>
internal static unsafe void EnableNodeRestore(lutl_EnableWindowNode* node) {
    HWND__* hwnd = *NodeWindow(node);
    if (hwnd != null) {
        int savedState = *NodeSavedState(node);
        if (IsWindowEnabled(hwnd) != savedState) {
            EnableWindow(*NodeWindow(node), savedState);
        }
    }
}

/// <summary>
/// Applies the same enabled state to every window in the tree, skipping null list entries. An empty
/// list does nothing.
/// </summary>
internal static unsafe void EnableTreeSet(lutl_EnableWindowTree* tree, int bEnabled) {
    for (int index = 0; index < ListCount((LIST*)tree); index++) {
        lutl_EnableWindowNode* node = (lutl_EnableWindowNode*)ListGet((LIST*)tree, index);
        if (node != null) {
            EnableNodeSet(node, bEnabled);
        }
    }
}

/// <summary>
/// Undoes EnableTreeSet by giving each listed window back its recorded state, skipping null list
/// entries.
/// </summary>
internal static unsafe void EnableTreeRestore(lutl_EnableWindowTree* tree) {
    for (int index = 0; index < ListCount((LIST*)tree); index++) {
        lutl_EnableWindowNode* node = (lutl_EnableWindowNode*)ListGet((LIST*)tree, index);
        if (node != null) {
            EnableNodeRestore(node);
        }
    }
}

/// <summary>
/// Searches the tree in order and returns true at the first node whose window equals hwnd, or false
/// after the last node. An empty tree returns false. When marshalled to native code, the result
/// travels as a single byte.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool EnableTreeContains(lutl_EnableWindowTree* tree, HWND__* hwnd) {
    for (int index = 0; index < ListCount((LIST*)tree); index++) {
        lutl_EnableWindowNode* node = (lutl_EnableWindowNode*)ListGet((LIST*)tree, index);
        if (hwnd == *NodeWindow(node)) {
            return true;
        }
    }
    return false;
}
#endregion
}
