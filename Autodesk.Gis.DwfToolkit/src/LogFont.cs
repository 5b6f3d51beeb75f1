/*
 * Holds font settings in a class with sequential layout, so the fields go to native code in the
 * order they are declared.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal class LogFont
{
    public int lfHeight;
    public int lfWidth;
    public int lfEscapement;
    public int lfOrientation;
    public int lfWeight;
    public sbyte lfItalic;
    public sbyte lfUnderline;
    public sbyte lfStrikeOut;
    public sbyte lfCharSet;
    public sbyte lfOutPrecision;
    public sbyte lfClipPrecision;
    public sbyte lfQuality;
    public sbyte lfPitchAndFamily;
    /// <summary>
    /// The face name is placed inline as a fixed buffer of 32 characters, ANSI or Unicode as
    /// CharSet.Auto chooses.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string lfFaceName;
}
