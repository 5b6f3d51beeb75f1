using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public partial class WMSListView
    {
        /// <summary>
        /// Puts imageListHideColumn on the header and shows its image imageIndex (0 pinned,
        /// 1 auto-hide) in the column's header.
        /// </summary>
        private unsafe void setColumnImage(int columnIndex, int imageIndex)
        {
            if (imageListHideColumn.Images.Count == 0)
            {
                // The art is missing: blank placeholders for the pinned and auto-hide images.
                imageListHideColumn.Images.Add(new Bitmap(16, 16));
                imageListHideColumn.Images.Add(new Bitmap(16, 16));
            }
            IntPtr header = WMSWin32.SendMessage(this.Handle, WMSWin32.LVM_GETHEADER, 0u, 0u);
            WMSWin32.SendMessage(header, WMSWin32.HDM_SETIMAGELIST, 0u, (uint)(long)imageListHideColumn.Handle);

            LVCOLUMN column = new LVCOLUMN();
            column.mask = WMSWin32.LVCF_FMT | WMSWin32.LVCF_IMAGE;
            column.fmt = WMSWin32.LVCFMT_IMAGE;
            column.iImage = imageIndex;
            WMSWin32.SendMessage(this.Handle, WMSWin32.LVM_SETCOLUMN, (uint)columnIndex, &column);
        }
    }

    /// <summary>
    /// The Win32 list-view column (LVCOLUMN) that LVM_SETCOLUMN reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct LVCOLUMN
    {
        public uint mask;
        public int fmt;
        public int cx;
        public IntPtr pszText;
        public int cchTextMax;
        public int iSubItem;
        public int iImage;
        public int iOrder;
    }
}
