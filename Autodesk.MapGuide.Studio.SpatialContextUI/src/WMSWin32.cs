/*
 * Declares user32 SendMessage overloads along with list view and header message and flag
 * constants. The LVCOLUMN pointer overload needs unsafe code and lets a column structure be passed
 * directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// The Window32 constant.
    /// </summary>
    internal struct WMSWin32
    {

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern unsafe IntPtr SendMessage(
               IntPtr hWnd, uint msg, uint wParam, LVCOLUMN* lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(
               IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, int msg, int wPar, int lPar);

        public static int LVCFMT_IMAGE = 0x0800;              
        public static uint LVCF_IMAGE = 0x0010;               
        public static uint LVCF_FMT = 0x0001;                 
        public static uint LVM_SETCOLUMN = 0x101a;            
        public static uint HDM_SETIMAGELIST = (0x1200 + 8);   
        public static uint LVM_GETHEADER = (0x1000 + 31);     
        public static int LVM_FIRST = 0x1000;
        /// <summary>
        /// Static fields initialise in textual order, so LVM_FIRST is already set and this becomes
        /// 0x1000 + 59. Moving it above LVM_FIRST would make it 59.
        /// </summary>
        public static int LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59;

    }
}
