/*
 * Declares a utility class that only subclasses can construct, plus a global field holding the
 * EPSG prefix.
 */
using System;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    public class CoordSysUtils
    {
        protected CoordSysUtils() {
        }
    }
}

class CoordSysUtils_GlobalStrings {
    public static System.String _msStrEPSGPrefix = "EPSG:";
}
