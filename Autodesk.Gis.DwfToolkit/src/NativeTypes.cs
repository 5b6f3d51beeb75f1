/*
 * Declares empty placeholder structs so Module1 can name native types in pointer signatures; none
 * has fields, and code that reads one casts its pointer to byte*, int* or float* and uses fixed
 * offsets. PointF's 8 bytes hold two 4-byte floats, because ConvertVertices writes nVertices * 2
 * floats into a PointF buffer. ResizePointBuffer therefore allocates n * 8 bytes, for example 80
 * bytes for 10 points.
 */
using System.Runtime.InteropServices;

// The native types that Module1 uses by pointer. Module1 reads them by byte offset, so each is
// opaque; a size is given only where Module1 steps through an array of them.

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointF { }
/// <summary>
/// Sized like PointF, so an array of them also steps in 8-byte elements.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PointI { }
internal struct RectF { }
internal struct RectI { }
internal struct PointBuffer { }
internal struct IntBuffer { }
internal struct DwfStringUtil { }
internal struct ManagedHandle { }
internal struct MetaFont { }
internal struct MetaTrueTypeFont { }
internal struct MetaTTFontCache { }
internal struct MetaABCWidthsInfo { }
internal struct MetaFontMetrics { }
internal struct MetaBrush { }
internal struct MetaEdgePen { }
/// <summary>
/// ResetLinePen zeroes the 4-byte fields at offsets 4, 8, 12 and 16 of a pen and leaves the bytes
/// before offset 4 untouched.
/// </summary>
internal struct MetaLinePen { }
internal struct MetaTransform { }
internal struct GlyphPolygonizer
{
    internal struct QSpline { }
}

internal struct HDC__ { }
internal struct HWND__ { }
internal struct HFONT__ { }
internal struct HENHMETAFILE__ { }
internal struct HINSTANCE__ { }
internal struct tagPOINT { }
internal struct tagPOINTS { }
internal struct tagPOINTFX { }
internal struct tagRECT { }
internal struct tagLOGFONTW { }
internal struct tagTEXTMETRICW { }
internal struct tagMETAFILEPICT { }
internal struct tagHANDLETABLE { }
internal struct tagENHMETARECORD { }
internal struct tagENHMETAHEADER { }
internal struct _POINTL { }
/// <summary>
/// GetTrueTypeCharABCWidths reads each entry as three ints (A, B, C), 12 bytes per character,
/// starting at 184 + 12 * (letter - first) in a font record.
/// </summary>
internal struct _ABC { }
internal struct _MAT2 { }
internal struct _GLYPHMETRICS { }
internal struct _OUTLINETEXTMETRICW { }
internal struct _RASTERIZER_STATUS { }
internal struct _OSVERSIONINFOW { }
internal struct _WIN32_FIND_DATAW { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _EXCEPTION_POINTERS { }
internal struct _iobuf { }
internal struct _stat64i32 { }

namespace std
{
    internal struct StdString { }
    internal struct StdWideString { }
    internal struct NativeAssignOperator { }
    internal struct NativeExchangeOperator { }
    internal struct _Container_base_aux { }
    internal struct _Fac_node { }
    internal struct exception { }
    internal struct logic_error { }
    internal struct runtime_error { }
    internal struct locale
    {
        internal struct facet { }
    }
}

namespace CrtImplementationDetails
{
    internal struct LanguageSupport { }
    internal struct Progress
    {
        internal struct State { }
    }
    /// <summary>
    /// Names this module: Module1.GetThisModuleHandle reads its Module.
    /// </summary>
    internal class ThisModule { }
}

namespace Autodesk.Gis.DwfToolkit
{
    internal struct EmfReader { }
    internal struct SymbolGraphicsProcessor { }
}
