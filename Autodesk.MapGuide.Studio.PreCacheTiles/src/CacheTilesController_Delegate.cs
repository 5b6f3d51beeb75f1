/*
 * Names the start, finish and failure points of rendering a map by group, scale and tile, and the
 * two callback shapes that report them.
 */
using System;

namespace Autodesk.MapGuide.Studio.PreCacheTiles {
    public enum CallbackStates {
        StartRenderMap,
        StartRenderGroup,
        StartRenderScale,
        StartRenderTile,

        FinishRenderTile,
        FinishRenderScale,
        FinishRenderGroup,
        FinishRenderMap,

        FailedRenderingTile,

    }

    /// <summary>
    /// cancel is passed by ref so a handler can set it.
    /// </summary>
    public delegate void StatusCallback(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel);

    public delegate void ErrorCallback(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref Exception exception);
}
