namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    public partial class CachedMap
    {
        /// <summary>
        /// The name of the map's base layer group at index.
        /// </summary>
        private string GetBaseMapLayerGroupName(int index)
        {
            return _mapDefinition.BaseMapLayerGroups[index].Name;
        }
    }
}
