using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper class for converting SDF FILES
/// </summary>
public partial class SdfConverter
{
    /// <summary>
    /// Converts a native SDF File to ESRI format.  If the spatialReference exists, the conversion will be projected. 
    /// </summary>
    /// <param name="src">Name of the native SDF input + full path if needed</param>
    /// <param name="dst">Name and directory of the destination ESRI file.</param>
    /// <param name="wkt">The spatial reference information from the existing feature class</param>
    /// <param name="useKey">If true then selected keyed features are exported, otherwise unkeyed features in the file are exported</param>
    public static void Convert(string src, string dst, string wkt, bool useKey)
    {
        // Forwards to the five-argument overload with false as the last argument, so callers of
        // this overload never control that setting.
        Convert(src, dst, wkt, useKey, false);
    }

    /// <summary>
    /// Gets the version of a native SDF file.
    /// </summary>
    /// <param name="path">Name of the native SDF file + full path if needed</param>
    /// <returns>The version of the SDF file.</returns>
    public static unsafe int GetSdfFileVersion(string path)
    {
        IntPtr ptr;
        char* chrs;
        int ret;
        // StringToHGlobalUni copies the path into unmanaged memory as UTF-16 with a null
        // terminator, which matches the char* the native call reads.
        ptr = Marshal.StringToHGlobalUni(path); //import string
        chrs = (char*)ptr.ToPointer(); //convert to char*
        ret = Module1.GetSdfVersion(chrs); //Get sdf version
        // If GetSdfVersion throws, this point is never reached and the block stays allocated.
        Marshal.FreeHGlobal(ptr); //clear the memory.
        return ret;
    }
}
