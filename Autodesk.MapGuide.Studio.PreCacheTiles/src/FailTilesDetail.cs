/*
 * Holds the layer group name, column, row and scale index of one tile that failed to render.
 * StatusForm dequeues these entries from the map's FailedTilesQueue and renders each tile again in
 * a retry pass.
 */
using System.Collections.Generic;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    /// <summary>
    /// This class is a Queue node used in queue CachedMap.FailedTilesQueue.
    /// </summary>
    class FailTilesDetail
    {
        #region Private Member

        private string _group;
        private int _col;
        private int _row;
        private int _scaleindex;

        #endregion

        #region Public Member

        public string GroupName
        {
            get { return _group; }
            set { _group = value; }
        }

        public int Column
        {
            get { return _col; }
            set { _col = value; }
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int ScaleIndex
        {
            get { return _scaleindex; }
            set { _scaleindex = value; }
        }
        
        #endregion

        /// <summary>
        /// Row comes before column here, which is the reverse of the property order, so callers
        /// must pass the arguments in this order.
        /// </summary>
        public FailTilesDetail(string groupName, int row, int col, int scaleIndex)
        {
            _group = groupName;
            _row = row;
            _col = col;
            _scaleindex = scaleIndex;
        }
    }
}
