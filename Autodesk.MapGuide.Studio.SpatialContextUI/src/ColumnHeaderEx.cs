using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// Extension of the ColumnHeader used for WMS list view
    /// </summary>
    public class ColumnHeaderEx : ColumnHeader
    {
        /// <summary>
        /// Stored as an int in Status; -1 means the column takes no part in auto-hide.
        /// </summary>
        public enum ColumnStatus
        {
            Hide = 0,
            UnHide = 1,
            Pinned = 2
        }

        /// <summary>
        /// Marks the trigger column whose right-hand neighbour auto-hides.
        /// </summary>
        public bool HasAutoHideColumn;
        private int _status;
        public bool IsColorColumn;

        /// <summary>
        /// Construction
        /// </summary>
        public ColumnHeaderEx()
            : base()
        {
            HasAutoHideColumn = false;
            IsColorColumn = false;
            // -1 matches no ColumnStatus value, so new columns are never shaded, hidden or pinned.
            Status = -1;
            
        }

        /// <summary>
        /// Get & Set the status of the column.
        /// </summary>
        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }
    }
}
