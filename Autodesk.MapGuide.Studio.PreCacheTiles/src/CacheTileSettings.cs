/*
 * Holds the state of one pre-cache run and turns each stage of rendering into an event. The
 * constructor hands itself to a new CachedMap, and RenderAll starts that map's rendering. Each
 * begin and finish method raises one of eight StatusCallback events with its CallbackStates value.
 * A stage with no group passes null, and one with no scale, row or column passes -1 for it. A
 * handler that sets its cancel argument sets Cancel, while tile failures go through ErrorCallback,
 * whose handlers may change the exception.
 */
using System;
using Autodesk.MapGuide.Studio.Site;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    /// <summary>
    /// One pre-cache run: the site connection, the batch configuration, the opened map and the
    /// events that report the progress of its rendering.
    /// </summary>
    public class CacheTileSettings
    {
        SiteConnection _connection;
        BatchConfig _config;
        CachedMap _map;
        /// <summary>
        /// Invoke only ever sets this to true; the Cancel setter is the only way to clear it.
        /// </summary>
        bool _cancel;

        public event StatusCallback BeginRenderingMap;
        public event StatusCallback BeginRenderingGroup;
        public event StatusCallback BeginRenderingScale;
        public event StatusCallback BeginRenderingTile;
        public event StatusCallback FinishRenderingMap;
        public event StatusCallback FinishRenderingGroup;
        public event StatusCallback FinishRenderingScale;
        public event StatusCallback FinishRenderingTile;
        public event ErrorCallback FailedRenderingTile;

        /// <summary>
        /// Opens the map that the configuration names on the connection.
        /// </summary>
        public CacheTileSettings(SiteConnection connection, BatchConfig config)
        {
            _connection = connection;
            _config = config;
            // Built last so that Connection and Config already return their values when
            // CachedMap's constructor receives this object.
            _map = new CachedMap(this);
        }

        public SiteConnection Connection
        {
            get { return _connection; }
        }

        public BatchConfig Config
        {
            get { return _config; }
        }

        public CachedMap Map
        {
            get { return _map; }
        }

        /// <summary>
        /// Set when a handler sets its cancel argument; the rendering then stops.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        public void RenderAll()
        {
            _map.Render();
        }

        public void InvokeBeginRendering(CachedMap map)
        {
            Invoke(BeginRenderingMap, CallbackStates.StartRenderMap, map, null, -1, -1, -1);
        }

        public void InvokeBeginRendering(CachedMap map, string group)
        {
            Invoke(BeginRenderingGroup, CallbackStates.StartRenderGroup, map, group, -1, -1, -1);
        }

        public void InvokeBeginRendering(CachedMap map, string group, int scaleIndex)
        {
            Invoke(BeginRenderingScale, CallbackStates.StartRenderScale, map, group, scaleIndex, -1, -1);
        }

        public void InvokeBeginRendering(CachedMap map, string group, int scaleIndex, int row, int column)
        {
            Invoke(BeginRenderingTile, CallbackStates.StartRenderTile, map, group, scaleIndex, row, column);
        }

        public void InvokeFinishRendering(CachedMap map)
        {
            Invoke(FinishRenderingMap, CallbackStates.FinishRenderMap, map, null, -1, -1, -1);
        }

        public void InvokeFinishRendering(CachedMap map, string group)
        {
            Invoke(FinishRenderingGroup, CallbackStates.FinishRenderGroup, map, group, -1, -1, -1);
        }

        public void InvokeFinishRendering(CachedMap map, string group, int scaleIndex)
        {
            Invoke(FinishRenderingScale, CallbackStates.FinishRenderScale, map, group, scaleIndex, -1, -1);
        }

        public void InvokeFinishRendering(CachedMap map, string group, int scaleIndex, int row, int column)
        {
            Invoke(FinishRenderingTile, CallbackStates.FinishRenderTile, map, group, scaleIndex, row, column);
        }

        /// <summary>
        /// Hands the tile's failure to the handlers, which may replace or clear it; returns what
        /// they leave.
        /// </summary>
        public Exception InvokeFailedRendering(CachedMap map, string group, int scaleIndex, int row, int column, Exception exception)
        {
            // Copied to a local so a handler removed on another thread between the null check and
            // the call cannot leave a null delegate to invoke.
            ErrorCallback handlers = FailedRenderingTile;
            if (handlers != null)
                handlers(CallbackStates.FailedRenderingTile, map, group, scaleIndex, row, column, ref exception);
            return exception;
        }

        void Invoke(StatusCallback handlers, CallbackStates state, CachedMap map, string group, int scaleIndex, int row, int column)
        {
            // Starts false on every call, so a handler can raise cancellation but never clear an
            // earlier one; with several handlers, each sees the value the previous handler left in
            // the shared ref.
            bool cancel = false;
            if (handlers != null)
                handlers(state, map, group, scaleIndex, row, column, ref cancel);
            if (cancel)
                _cancel = true;
        }
    }
}
