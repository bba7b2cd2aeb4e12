internal unsafe static partial class Module1 {
private static unsafe void NewHandle(void* root) {
    *(int*)root = (int)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
}

internal static unsafe WrpClrBitmap* ox(WrpClrBitmap* wrapper, ushort* fname) {
    NewHandle(wrapper);
    try {
        LoadBitmapFile(wrapper, fname);
    } catch (System.Exception) {
    }
    return wrapper;
}

internal static unsafe WrpClrBitmap* ox(WrpClrBitmap* wrapper, HBITMAP__* hbitmap) {
    NewHandle(wrapper);
    try {
        ResetBitmap((msclr.aa*)wrapper, System.Drawing.Image.FromHbitmap((System.IntPtr)hbitmap));
    } catch (System.Exception) {
    }
    return wrapper;
}

internal static unsafe void pb(WrpClrBitmap* wrapper) {
    ResetBitmap((msclr.aa*)wrapper, null);
    FreeBitmapHandle((ac*)wrapper);
}

internal static unsafe void pb(WrpClrBitmapData* wrapper) {
    FreeBitmapDataHandle((ad*)wrapper);
}
}
