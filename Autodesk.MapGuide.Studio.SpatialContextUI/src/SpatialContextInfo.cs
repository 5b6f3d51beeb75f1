/*
 * Holds one spatial context's settings as public fields, using FDO's extent type. The public
 * constructor fills unset fields with empty strings, a static extent, zero tolerances and
 * inactive. The protected one leaves strings null.
 */
using OSGeo.FDO.Commands.SpatialContext;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public class SpatialContextInfo
    {
        public enum CoordinateSystemType
        {
            Default = 0,
            Wkt = 1,
            Mentor = 2
        }

        public string Name;
        public string Description;
        public string CoordinateSystem;
        public string CoordinateSystemWkt;
        public SpatialContextExtentType ExtentType;
        public byte [] Extent;
        public double XYTolerance;
        public double ZTolerance;
        public bool IsActive;

        protected SpatialContextInfo()
        {
        }

        public SpatialContextInfo(string name, string description)
        {
            this.Name = name;
            this.Description = description;
            this.CoordinateSystem = string.Empty;
            this.CoordinateSystemWkt = string.Empty;
            this.ExtentType = SpatialContextExtentType.SpatialContextExtentType_Static;
            this.Extent = null;
            this.XYTolerance = 0;
            this.ZTolerance = 0;
            this.IsActive = false;
        }
            
        // Helper function to determine if a CoordSysName and a WKT provided is in EPSG format..
        bool IsEPSGCodeRepresentation(string coordSysName, string wktData )
        {
            // Only a name with no accompanying WKT can qualify, so an empty name or any WKT text
            // returns false.
            if ( string.IsNullOrEmpty(coordSysName) || !string.IsNullOrEmpty(wktData))
                return false;

            // Accepts a case-insensitive "EPSG:" prefix with at least one more character, which is
            // not checked. For example, "epsg:4326" and "EPSG:x" return true, while "EPSG:" alone
            // falls through and fails the digit loop at 'E'.
            if ( coordSysName.Length > 5 &&
                 (coordSysName[0] == 'E' || coordSysName[0] == 'e') &&
                 (coordSysName[1] == 'P' || coordSysName[1] == 'p') &&
                 (coordSysName[2] == 'S' || coordSysName[2] == 's') &&
                 (coordSysName[3] == 'G' || coordSysName[3] == 'g') &&
                 coordSysName[4] == ':')
                return true;

            // Otherwise the whole name must be digits, so "4326" returns true and "4326a" returns
            // false.
            int nPos = 0;
            while ( nPos < coordSysName.Length)
            {
                if (!char.IsDigit(coordSysName, nPos))
                    return false;

                nPos++;
            }

            return true;
        }
    }
}
