/*
 * Loads one map definition from the site and prepares it for tile pre-caching. The constructor
 * reads the map XML and copies the map's meters-per-unit and tile size into the shared
 * BatchConfig. It keeps only the layer groups and scale indices the config asks for and computes a
 * tile grid for every finite display scale. Rendering runs Render, then RenderGroup, then
 * RenderScale. Each level wraps its work in begin and finish notifications on the parent
 * CacheTileSettings and checks its Cancel flag before going deeper. RenderScale hands one scale's
 * grid to TilesRender and waits for it to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.MapGuide.Studio.Site;
using Autodesk.MapGuide.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    public partial class CachedMap
    {
        readonly double INCH_TO_METER = 0.0254; //conversion rate from inch to meter
        CacheTileSettings _parentSetting;
        MapInfo _mapInfo;
        MdfMapDefinition _mapDefinition;
        string[] _baseLayerGroups;
        MdfBox2D _defaultExtent;
        /// <summary>
        /// _dimensions[i] is {rows, columns, rowOffset, columnOffset} for finite scale index i,
        /// filled for every scale whether selected or not.
        /// </summary>
        long[][] _dimensions;//array of each scale
        double _maxScale;
        /// <summary>
        /// Per-map queue for details of failed tiles.
        /// </summary>
        internal Queue<FailTilesDetail> FailedTilesQueue = new Queue<FailTilesDetail>(); //queue of failed tiles
        /// <summary>
        /// Maps a group name to its selected scale indices. Only groups kept in _baseLayerGroups
        /// appear here.
        /// </summary>
        Dictionary<string, int[]> _layerGroupScalePairs;
        /// <summary>
        /// Hold the offsets of the last grid computed. Because CalculateTilesDimensions counts
        /// down, that is scale index 0; they stay 0 when no override extent is set.
        /// </summary>
        int _rowTileOffset;
        int _colTileOffset;

        /// <summary>
        /// Get the CacheTileSettings from parent CacheTileSettings
        /// </summary>
        public CacheTileSettings ParentSetting
        {
            get { return _parentSetting; }
        }

        /// <summary>
        /// Get the Map Info of the Current Map
        /// </summary>
        public MapInfo MapInfo
        {
            get { return _mapInfo; }
        }

        /// <summary>
        /// Get the current Map Definition parsed from XML
        /// </summary>
        public MdfMapDefinition Map
        {
            get { return _mapDefinition; }
        }

        public string ResourceId
        {//get the resource ID of the map
            get { return _mapInfo.ToString(); }
        }

        public string[] BaseLayerGroups
        { //get the layer groups of the map
            get { return _baseLayerGroups; }
        }

        public Dictionary<string, int[]> LayerGroupScalePairs
        { //get "Layer Group-Selected Scales" pairs
            get { return _layerGroupScalePairs; }
        }

        /// <summary>
        /// Differential Row Offset between user-defined extent and whole map extent
        /// </summary>
        public int RowTileOffset
        {
            get { return _rowTileOffset; }
        }

        /// <summary>
        /// Differential Column Offset between user-defined extent and whole map extent
        /// </summary>
        public int ColTileOffset
        {
            get { return _colTileOffset; }
        }

        /// <summary>
        /// Get or set default map extent, you can specify a value between actual data extent
        /// </summary>
        public MdfBox2D DefaultExtent
        {
            get
            {//get the Extent of the Whole Map
                return _defaultExtent;
            }
            set
            {
                _defaultExtent = value;
            }
        }

        /// <summary>
        /// Get the total numbers of Display Scales
        /// </summary>
        public int FiniteScaleCount
        {
            get
            {//get the number of Display Scales
                // Counts as 0 when the map has no base group section, even if it has scales, so
                // such maps are treated as having nothing to cache.
                if (_mapDefinition.BaseMapLayerGroups != null && _mapDefinition.FiniteDisplayScales != null)
                    return _mapDefinition.FiniteDisplayScales.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Get the total numbers of Base Layer Groups
        /// </summary>
        public int BaseMapLayerGroupCount
        {
            get
            {//get the number of Base Layer Groups
                if (_mapDefinition.BaseMapLayerGroups != null)
                    return _mapDefinition.BaseMapLayerGroups.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Get the total numbers of tiles that will be generated
        /// </summary>
        public long TotalTiles
        {
            get
            {
                // Sums rows × columns over every selected scale of every group, so a scale chosen
                // for two groups counts twice. Example: grids of 7×7 and 2×2 give 53. This needs
                // constructor setup; when it was skipped, LayerGroupScalePairs is null.
                long totalTiles = 0;
                foreach (KeyValuePair<string, int[]> pairs in LayerGroupScalePairs)
                {
                    foreach (int scaleIndex in pairs.Value)
                    {
                        totalTiles += _dimensions[scaleIndex][0] * _dimensions[scaleIndex][1];
                    }
                }
                return totalTiles;
            }
        }

        /// <summary>
        /// Get the real value of scale from total scale list
        /// </summary>
        /// <param name="index">the index of the scale list</param>
        /// <returns>the real value of scale</returns>
        internal double GetFiniteScaleValue(int index)
        {//retrieves the scale value from the collection of Display Scale
            // The index refers to the map's FiniteDisplayScales list, and an out-of-range index
            // throws.
            return _mapDefinition.FiniteDisplayScales[index].Value;
        }

        private bool MapCanBePrecached()
        {//tests whether a map can be pre-cache
            return (_mapDefinition.BaseMapLayerGroups != null && _mapDefinition.FiniteDisplayScales != null && FiniteScaleCount != 0);
        }

        private void OpenMap()
        {//open the map with a given resource ID
            // Resolves the map through the connection by MapFullName, reads the whole resource as
            // text and parses it. A parse failure throws IOException, which aborts the
            // constructor.
            _mapInfo = ParentSetting.Connection.NewMapInfo(ParentSetting.Config.MapFullName);
            System.IO.MemoryStream ms = new MemoryStream();
            _mapInfo.Open(ms);
            StreamReader reader = new StreamReader(ms);
            string str = reader.ReadToEnd();
            reader.Close();
            MdfSax2Parser parser = new MdfSax2Parser();
            parser.ParseString(str);
            if (parser.Succeeded)
                _mapDefinition = parser.Map;
            else
                throw new IOException(Strings.CacheTilesController.FailToOpenMapMessage);
        }

        private void GetMetersPerUnit()
        {//Converts the given map distance to meters.
            // Falls back to 1 when the map has no coordinate system or the conversion throws. The
            // result overwrites Config.MetersPerUnit for all later extent calculations.
            string mapCsWkt = _mapDefinition.CoordinateSystem;
            double val = 1;
            if (mapCsWkt != null && mapCsWkt.Length > 0)
            {
                try
                {
                    MapCoordinateSystem pMapCs = new MapCoordinateSystem(mapCsWkt);
                    val = pMapCs.ConvertDistanceToMeters(1);
                }
                catch
                {
                }
            }
            _parentSetting.Config.MetersPerUnit = val;
        }

        private void GetTileHeight()
        {
            try
            {
                // If the map's tile height cannot be read, the config value stays, which is 300 by
                // default.
                _parentSetting.Config.TileHeight = _mapInfo.TileHeight;
            }
            catch { }
        }

        private void GetTileWidth()
        {
            try
            {
                // Same as GetTileHeight: a failure keeps the config width.
                _parentSetting.Config.TileWidth = this.MapInfo.TileWidth;
            }
            catch { }
        }

        private void SetGroups()
        {//match map layer group list with file given layer group list
            // Collects the map's base group names in map order, then keeps only those named in the
            // config. Config groups missing from the map are dropped, and the map's order decides
            // the rendering order.
            _baseLayerGroups = new string[BaseMapLayerGroupCount];
            for (int i = 0; i < BaseMapLayerGroupCount; i++)
            {
                _baseLayerGroups[i] = GetBaseMapLayerGroupName(i);
            }
            List<string> arr = new List<string>();
            for (int i = 0; i < _baseLayerGroups.Length; i++)
            {
                if (_parentSetting.Config.LayerGroupScalePairs.Keys.Contains(_baseLayerGroups[i]))
                {
                    arr.Add(_baseLayerGroups[i]);
                }
            }
            _baseLayerGroups = arr.ToArray();
        }

        private void SetScales()
        {//zoom levels to be cached in each layer group
            _layerGroupScalePairs = new Dictionary<string, int[]>();
            foreach (string g in _baseLayerGroups)
            {
                // The key exists because SetGroups kept only config groups. "0,3,5" becomes {0, 3,
                // 5}, while an empty or non-numeric entry makes int.Parse throw.
                string sc = _parentSetting.Config.LayerGroupScalePairs[g];
                string[] ss = sc.Split(',');
                int[] si = new int[ss.Length];
                for (int i = 0; i < ss.Length; i++)
                {
                    si[i] = int.Parse(ss[i]);
                }
                _layerGroupScalePairs.Add(g, si);
            }
        }

        private void CalculateTilesDimensions()
        {
            if (this.FiniteScaleCount == 0)
            {
                // With no scales the grid array is empty, and TotalTiles then has no dimensions to
                // read.
                this._dimensions = new long[0][];
                return;
            }
            // Extent size in meters: the extent in map units times MetersPerUnit.
            double extentWidth = Math.Abs(_parentSetting.Config.MetersPerUnit * (this.DefaultExtent.MaxX - this.DefaultExtent.MinX));
            double extentHeight = Math.Abs(_parentSetting.Config.MetersPerUnit * (this.DefaultExtent.MaxY - this.DefaultExtent.MinY));
            double xmin = 0, ymax = 0;
            double xmax = 0, ymin = 0;
            if (_parentSetting.Config.OverrideExtent != null)
            {
                // Clamps the override into the map extent and stores it back first, so the reads
                // below use the clamped box.
                GetValidOverrideExtent();
                // Distances in meters from the map's left edge for x and from its top edge (MaxY)
                // for y. ymin is the distance to the box top and ymax to the box bottom, matching
                // tile rows counted from the top.
                xmin = Math.Abs(_parentSetting.Config.MetersPerUnit * (_parentSetting.Config.OverrideExtent.Value.MinX - this.DefaultExtent.MinX));
                ymax = Math.Abs(_parentSetting.Config.MetersPerUnit * (_parentSetting.Config.OverrideExtent.Value.MinY - this.DefaultExtent.MaxY));
                xmax = Math.Abs(_parentSetting.Config.MetersPerUnit * (_parentSetting.Config.OverrideExtent.Value.MaxX - this.DefaultExtent.MinX));
                ymin = Math.Abs(_parentSetting.Config.MetersPerUnit * (_parentSetting.Config.OverrideExtent.Value.MaxY - this.DefaultExtent.MaxY));
            }

            _dimensions = new long[this.FiniteScaleCount][];
            // Walks from the largest scale index down to 0, so the offset fields end with index
            // 0's values.
            for (int i = this.FiniteScaleCount - 1; i >= 0; i--)
            {
                double finiteScale = GetFiniteScaleValue(i);
                // Ground size of one tile: pixels / DPI gives inches, × 0.0254 gives meters, and ×
                // scale gives ground meters. Example: 300 px at 96 DPI and scale 10000 gives
                // 793.75 m, so a 5000 m wide extent needs ceil(6.3) = 7 columns. At least one row
                // and one column are kept.
                double tileWidth = INCH_TO_METER / _parentSetting.Config.DPI * _parentSetting.Config.TileWidth * finiteScale;
                double tileHeight = INCH_TO_METER / _parentSetting.Config.DPI * _parentSetting.Config.TileHeight * finiteScale;
                long rows = Math.Max(1, (int)Math.Ceiling(extentHeight / tileHeight));
                long columns = Math.Max(1, (int)Math.Ceiling(extentWidth / tileWidth));
                if (_parentSetting.Config.OverrideExtent != null)
                {
                    // Example: map top MaxY 10000, override MaxY 8000 and MinY 6000, tile height
                    // 793.75 m. ymin 2000 gives row 2 and ymax 4000 gives row 5, so there are 4
                    // rows starting at offset 2.
                    long topRow = (long)Math.Floor(ymin / tileHeight);
                    long leftColumn = (long)Math.Floor(xmin / tileWidth);
                    long bottomRow = (long)Math.Floor(ymax / tileHeight);
                    long rightColumn = (long)Math.Floor(xmax / tileWidth);
                    rows = Math.Abs(bottomRow - topRow) + 1;
                    columns = Math.Abs(rightColumn - leftColumn) + 1;
                    _rowTileOffset = (int)topRow;
                    _colTileOffset = (int)leftColumn;
                }
                // Without an override, the stored offsets are the field values, which stay 0.
                _dimensions[i] = new long[] { rows, columns, _rowTileOffset, _colTileOffset };
            }
        }

        private void GetValidOverrideExtent()
        {
            // Clamps each coordinate into the default extent on its own, so an override MinX of
            // -50 with an extent MinX of 0 becomes 0. The clamped box replaces
            // Config.OverrideExtent, so any later reader of the shared config sees it.
            double xmin = _parentSetting.Config.OverrideExtent.Value.MinX;
            double ymin = _parentSetting.Config.OverrideExtent.Value.MinY;
            double xmax = _parentSetting.Config.OverrideExtent.Value.MaxX;
            double ymax = _parentSetting.Config.OverrideExtent.Value.MaxY;
            if (xmin < this.DefaultExtent.MinX)
            {
                xmin = this.DefaultExtent.MinX;
            }
            if (xmin > this.DefaultExtent.MaxX)
            {
                xmin = this.DefaultExtent.MaxX;
            }
            if (xmax < this.DefaultExtent.MinX)
            {
                xmax = this.DefaultExtent.MinX;
            }
            if (xmax > this.DefaultExtent.MaxX)
            {
                xmax = this.DefaultExtent.MaxX;
            }
            if (ymin < this.DefaultExtent.MinY)
            {
                ymin = this.DefaultExtent.MinY;
            }
            if (ymin > this.DefaultExtent.MaxY)
            {
                ymin = this.DefaultExtent.MaxY;
            }
            if (ymax < this.DefaultExtent.MinY)
            {
                ymax = this.DefaultExtent.MinY;
            }
            if (ymax > this.DefaultExtent.MaxY)
            {
                ymax = this.DefaultExtent.MaxY;
            }
            _parentSetting.Config.OverrideExtent = new MdfBox2D(xmin, ymin, xmax, ymax);
        }

        public CachedMap(CacheTileSettings parent)
        {//constructor of CachedMap
            // Order matters here. OpenMap supplies _mapDefinition and _mapInfo for every later
            // step, and meters-per-unit and tile size must be in the config before
            // CalculateTilesDimensions reads them. Maps without scales or base groups skip the
            // rest, leaving the extent, groups, scale pairs and grids unset.
            _parentSetting = parent;
            OpenMap();
            GetMetersPerUnit();
            GetTileHeight();
            GetTileWidth();
            if (MapCanBePrecached())
            {
                _defaultExtent = _mapDefinition.Extents;
                _maxScale = GetFiniteScaleValue(FiniteScaleCount - 1);
                SetGroups();
                SetScales();
                CalculateTilesDimensions();
            }
        }

        public void RenderScale(int scaleIndex, string groupName)
        {
            // Cancel is checked after the begin notification. A cancel raised then skips the tiles
            // but still raises finish.
            _parentSetting.InvokeBeginRendering(this, groupName, scaleIndex);
            if (!_parentSetting.Cancel)
            {
                // Reads the precomputed grid and offsets for this scale from _dimensions.
                int rows = (int)_dimensions[scaleIndex][0];
                int columns = (int)_dimensions[scaleIndex][1];
                int rowOffset = (int)_dimensions[scaleIndex][2];
                int columnOffset = (int)_dimensions[scaleIndex][3];
                TilesRender render = new TilesRender(this, _parentSetting, scaleIndex, groupName, _mapDefinition.Name, rows, columns, rowOffset, columnOffset, _parentSetting.Config.Randomize);
                // Runs the scale to completion. If tiles remain in TileSet without a cancel, the
                // scale counts as failed and the exception propagates, so the finish notification
                // is not raised.
                render.RunAndWait();
                if (render.TileSet.Count != 0 && !_parentSetting.Cancel)
                {
                    throw new Exception(Strings.CacheTilesController.GeneralErrorMessage);
                }
            }
            _parentSetting.InvokeFinishRendering(this, groupName, scaleIndex);
        }

        public void RenderGroup(string groupName)
        {//pre-cache all tiles in a base layer group under a single map
            _parentSetting.InvokeBeginRendering(this, groupName);
            if (!_parentSetting.Cancel)
            {
                // Scales run in reverse of their listed order, with Cancel rechecked before each
                // one.
                for (int i = LayerGroupScalePairs[groupName].Length - 1; i >= 0; i--)
                {
                    if (_parentSetting.Cancel) break;
                    RenderScale(LayerGroupScalePairs[groupName][i], groupName);
                }
            }
            _parentSetting.InvokeFinishRendering(this, groupName);
        }

        public void Render()
        {//pre-cache all tiles under a single map
            _parentSetting.InvokeBeginRendering(this);
            if (!_parentSetting.Cancel)
            {
                // Groups run in the map's order as filtered by SetGroups, stopping at the first
                // Cancel seen.
                foreach (string group in _baseLayerGroups)
                {
                    if (_parentSetting.Cancel) break;
                    RenderGroup(group);
                }
            }
            _parentSetting.InvokeFinishRendering(this);
        }
    }
}
