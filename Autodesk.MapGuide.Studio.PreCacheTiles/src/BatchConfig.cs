/*
 * Holds the settings for one pre-cache run: the target map, the site login, the chosen groups and
 * scales, and the rendering parameters. Fields start at the defaults below and are filled from the
 * command line by CommandLineHelper.GenerateConfig. CachedMap later overwrites MetersPerUnit and
 * the tile size with values read from the opened map. It also replaces OverrideExtent with a copy
 * clamped to the map extent.
 */
using System;
using System.Collections.Generic;
using Autodesk.MapGuide.Studio.MdfModel;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    public class BatchConfig
    {
        public BatchConfig()
        {
        }

        #region properties
        string _mapDefinition;
        public string MapDefinition
        {
            get { return _mapDefinition; } 
            set { _mapDefinition = value; }
        }

        public string MapFullName
        {
            get
            {
                // Cuts at the last dot, so "Maps/Town.MapDefinition" yields "Maps/Town". A value
                // with no dot makes LastIndexOf return -1, and Substring then throws.
                int startIdx = MapDefinition.LastIndexOf('.');
                return MapDefinition.Substring(0, startIdx);
            }
        }

        string _siteUrl;
        public string SiteUrl
        {
            get { return _siteUrl; } 
            set { _siteUrl = value; }
        }

        string _username;
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Holds Base64 cipher text that CacheTilesController.Decrypt turns into the login
        /// password. An empty value decrypts to an empty string.
        /// </summary>
        string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Maps each layer group name to a comma-separated list of scale indices such as "0,2,5".
        /// CachedMap parses these and keeps only groups the map actually has.
        /// </summary>
        Dictionary<string, string> _layerGroupScalePairs;
        public Dictionary<string, string> LayerGroupScalePairs
        { //get "Layer Group-Selected Scales" pairs
            get { return _layerGroupScalePairs; }
            set { _layerGroupScalePairs = value; }
        }

        int _threadCount = 1;
        /// <summary>
        /// Get or set the concurrent thread count
        /// </summary>
        public int ThreadCount
        {
            get { return _threadCount; }
            set { _threadCount = value; }
        }

        bool _randomize = false;
        /// <summary>
        /// Get or set if the pre-cache order is randomized
        /// </summary>
        public bool Randomize
        {
            get { return _randomize; }
            set { _randomize = value; }
        }

        bool _showGUI = false;
        public bool ShowGUI
        {
            get { return _showGUI; }
            set { _showGUI = value; }
        }

        /// <summary>
        /// In map units. When set, it limits tiling to this box; CachedMap clamps it to the map
        /// extent and writes the clamped box back here.
        /// </summary>
        MdfBox2D? _overrideExtent = null;

        public MdfBox2D? OverrideExtent {
            get { return _overrideExtent; }
            set { _overrideExtent = value; }
        }
        int _retryCount = 5;

        public int RetryCount {
            get { return _retryCount; }
            set { _retryCount = value; }
        }
        /// <summary>
        /// CachedMap fills this from the map's coordinate system, falling back to 1.
        /// </summary>
        double _metersPerUnit = 1;

        public double MetersPerUnit {
            get { return _metersPerUnit; }
            set { _metersPerUnit = value; }
        }
        /// <summary>
        /// DPI and the tile pixel size give the ground size of a tile: 0.0254 / DPI * pixels *
        /// scale meters.
        /// </summary>
        double _dpi = 96;

        public double DPI {
            get { return _dpi; }
            set { _dpi = value; }
        }
        int _tileWidth = 300;

        public int TileWidth {
            get { return _tileWidth; }
            set { _tileWidth = value; }
        }
        int _tileHeight = 300;

        public int TileHeight {
            get { return _tileHeight; }
            set { _tileHeight = value; }
        }
        #endregion
    }
}
