/*
 * Holds the settings of one raster source: its name, extension, spatial context, coordinate system
 * override and layer options. The public constructors that take a name set every string they touch
 * to empty and Order to -1, and differ only in whether they take vertical units and a spatial
 * context. The description constructor sets just two fields and leaves the rest at their defaults.
 */
using System;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public class RasterFileItem
    {
        public string Name;
        public string Description;
        public string FullDescription;
        public string Extension;
        public SpatialContextInfo SpatialContextInfo;
        public string CoordinateSystemOverride;
        public SpatialContextInfo.CoordinateSystemType CoordinateSystemOverrideType;
        public string VerticalUnits;
        public int Order;
        public Boolean HasPosition;
        public Boolean CombineImages;
        public string LayerName;
        public string ClassPathName;

        public int IndexKey;

        public string LayerEPSGCode;
        public string LayerStyle;
        public string LayerFormat;
        public string LayerBackgroundColor;
        public bool Transparent;
        public bool IsAbstract;
        public string LayerOriginalName;

        /// <summary>
        /// Leaves every field at its default, with null strings, zero and false. The WMSLayerItem
        /// constructors run this one implicitly.
        /// </summary>
        protected RasterFileItem()
        {

        }

        /// <summary>
        /// Only Description and Order are set here, so Name, Extension and the other strings stay
        /// null, unlike in the named constructors.
        /// </summary>
        public RasterFileItem(string description)
        {
            Description = description;
            Order = -1;

        }

        public RasterFileItem(string name, string extension, 
            SpatialContextInfo spatialContextInfo, string verticalUnits)
        {
            Name = name;
            Description = string.Empty;
            FullDescription = string.Empty;
            Extension = extension;
            SpatialContextInfo = spatialContextInfo;
            CoordinateSystemOverride = string.Empty;
            // The override starts empty, paired with the Mentor type.
            CoordinateSystemOverrideType = SpatialContextInfo.CoordinateSystemType.Mentor;
            VerticalUnits = verticalUnits;
            Order = -1;
            HasPosition = false;
            CombineImages = false;
            LayerName=string.Empty;
            ClassPathName=string.Empty;
        }

        public RasterFileItem(string name, string extension,
            SpatialContextInfo spatialContextInfo)
        {
            Name = name;
            Description = string.Empty;
            FullDescription = string.Empty;
            Extension = extension;
            SpatialContextInfo = spatialContextInfo;
            CoordinateSystemOverride = string.Empty;
            CoordinateSystemOverrideType = SpatialContextInfo.CoordinateSystemType.Mentor;
            VerticalUnits = string.Empty;
            Order = -1;
            HasPosition = false;
            CombineImages = false;
            LayerName = string.Empty;
            ClassPathName = string.Empty;
        }

        /// <summary>
        /// Same as the other named constructors but with no spatial context: SpatialContextInfo is
        /// null and VerticalUnits is empty, so readers of this item must handle a null context.
        /// </summary>
        public RasterFileItem(string name, string extension)
        {
            Name = name;
            Description = string.Empty;
            FullDescription = string.Empty;
            Extension = extension;
            SpatialContextInfo = null;
            CoordinateSystemOverride = string.Empty;
            CoordinateSystemOverrideType = SpatialContextInfo.CoordinateSystemType.Mentor;
            VerticalUnits = string.Empty;
            Order = -1;
            HasPosition = false;
            CombineImages = false;
            LayerName = string.Empty;
            ClassPathName = string.Empty;
        }
    }
}
