/*
 * Declares the User32 SendMessage entry point with int handle and parameters. It also holds
 * message constants that a static constructor assigns before any field is first read.
 */
using System.Runtime.InteropServices;

//
// Basic WIN32 Entry Points
//

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    internal struct Win32
    {
        [DllImport("User32.dll")]
        public static extern int SendMessage(int hWnd, int msg, int wPar, int lPar);

        public static int INTERNAL_WM_VSCROLL;
        public static int INTERNAL_WM_HSCROLL;
        public static int INTERNAL_WM_PAINT;
        public static int LVM_FIRST;
        public static int LVM_SCROLL;
        public static int LVM_GETCOLUMNORDERARRAY;

        static Win32()
        {
            INTERNAL_WM_VSCROLL   = 277;
            INTERNAL_WM_HSCROLL   = 276;
            INTERNAL_WM_PAINT     = 15;

            LVM_FIRST             = 0x1000;
            // List-view messages are offsets from LVM_FIRST: 0x1000 + 20 gives 0x1014 here, and
            // 0x1000 + 59 gives 0x103B below.
            LVM_SCROLL            = LVM_FIRST + 20;
            LVM_GETCOLUMNORDERARRAY = (LVM_FIRST + 59);
        }
    }
}
