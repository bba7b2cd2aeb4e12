/// <summary>
/// Declares the native structs that Module1 and the tests reach only through pointers. None has C#
/// fields, so a layout exists only as its fixed byte Size, and code reads or writes members by
/// casting the pointer to int, double or another struct type. The handle types below carry no Size;
/// the shown code only converts them to and from raw pointer values and never dereferences them.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct BMP {
}

/// <summary>
/// The 20-byte list header that ListInit and ListCount work on.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct LIST {
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct LNODE {
}

/// <summary>
/// Matches LIST at 20 bytes, and the tests rely on that by passing a tree as a LIST* to ListInit
/// and ListCount.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct lutl_EnableWindowTree {
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct lutl_EnableWindowNode {
}

/// <summary>
/// Four bytes hold exactly the int GCHandle value that NewHandle writes. That is why bitmap.cs can
/// cast one wrapper pointer to BitmapRoot* or msclr.BitmapAutoRoot* and reach the same slot.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct WrpClrBitmap {
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct WrpClrBitmapData {
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct BitmapRoot {
}

[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct BitmapDataRoot {
}

/// <summary>
/// 60 bytes is 15 ints; the text-metrics test allocates int[15] and casts it to this type.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 60)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct tagTEXTMETRICW {
}

/// <summary>
/// 16 bytes is four ints: left, top, right, bottom. For example, 2,2,30,18 is a 28×16 area starting
/// at (2,2).
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct tagRECT {
}

/// <summary>
/// 64 bytes is eight doubles; the extent helpers read slots 4 to 7.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct WINDOWING {
}

/// <summary>
/// This and the structs that follow have no declared Size, so they are only usable as pointer
/// targets.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct MASK {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct MASK_LIST {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct LMSTRING {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HUGELIST {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HUGELNODE {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HWND__ {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HDC__ {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HINSTANCE__ {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct HBITMAP__ {
}

[System.Runtime.CompilerServices.NativeCppClassAttribute]
internal struct _SECURITY_ATTRIBUTES {
}

namespace msclr {
    /// <summary>
    /// Same 4-byte handle slot as WrpClrBitmap, which is why wrapper pointers are cast to this
    /// type.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.NativeCppClassAttribute]
    internal struct BitmapAutoRoot {
    }

    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.NativeCppClassAttribute]
    internal struct BitmapDataAutoRoot {
    }
}
