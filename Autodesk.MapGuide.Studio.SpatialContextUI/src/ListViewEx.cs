using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// The list view that WMSListView extends.
    /// </summary>
    public class ListViewEx : ListView
    {
        /// <summary>
        /// The bounds of the item's sub item subItemIndex, in client coordinates.
        /// </summary>
        public Rectangle GetSubItemBounds(ListViewItem item, int subItemIndex)
        {
            return item.SubItems[subItemIndex].Bounds;
        }
    }
}
