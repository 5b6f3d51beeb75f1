/*
 * Describes one WMS layer row as a RasterFileItem with extra layer options, a tile cache flag and
 * ItemColor. WMSListView paints ItemColor as the swatch in colour columns.
 */
namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public class WMSLayerItem:RasterFileItem
    {
        /// <summary>
        /// These fields hide the base fields of the same names, so code holding a RasterFileItem
        /// reference reads the base copies.
        /// </summary>
        public int IndexKey;

        public string LayerEPSGCode;
        public string LayerStyle;
        public string LayerFormat;
        public string LayerBackgroundColor;
        public bool Transparent;
        public bool IsAbstract;
        public bool UseTileCache;

        public bool IsCSUnknown;
        public string LayerOriginalName;

        public System.Drawing.Color ItemColor;

        public WMSLayerItem()
        {

        }

        public WMSLayerItem(int key)
        {
            IndexKey = key;
        }

        public WMSLayerItem(string name, SpatialContextInfo spatialContextInfo)
        {
            Name = name;
            SpatialContextInfo = spatialContextInfo;
            Order = -1;

        }


        public WMSLayerItem(string description)
        {
            Description = description;
            Order = -1;

        }
    }
}
