using System;
using System.Runtime.InteropServices;

public partial class SdfConverter
{
    /// <summary>
    /// Converts a native SDF File to ESRI format, as the four-argument overload does.
    /// </summary>
    /// <param name="overwrite">If true an existing destination file is replaced, otherwise the conversion fails on it</param>
    public static unsafe void Convert(string src, string dst, string wkt, bool useKey, bool overwrite)
    {
        IntPtr srcPtr = Marshal.StringToHGlobalUni(src);
        IntPtr dstPtr = Marshal.StringToHGlobalUni(dst);
        IntPtr wktPtr = Marshal.StringToHGlobalUni(wkt);
        try
        {
            SdfToolkit.SdfFile.Convert((char*)srcPtr.ToPointer(), (char*)dstPtr.ToPointer(), (char*)wktPtr.ToPointer(), useKey, overwrite);
        }
        finally
        {
            Marshal.FreeHGlobal(srcPtr);
            Marshal.FreeHGlobal(dstPtr);
            Marshal.FreeHGlobal(wktPtr);
        }
    }
}

internal partial class Module1
{
    internal static unsafe int GetSdfVersion(char* path) => SdfToolkit.SdfFile.GetSdfVersion(path);
}
