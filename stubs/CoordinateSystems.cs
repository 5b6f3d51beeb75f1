// Stand-in for the map coordinate system of the maker's coordinate system library
// (Autodesk.Gis.CoordinateSystems); it hands the reading of the WKT on to the package ProjNET.
using System;
using ProjNet.CoordinateSystems;

namespace Autodesk.Gis.CoordinateSystems
{
    public class MapCoordinateSystem
    {
        readonly CoordinateSystem _coordinateSystem;

        /// <summary>
        /// Reads the system from its WKT; WKT that ProjNET cannot read throws.
        /// </summary>
        public MapCoordinateSystem(string wkt)
        {
            _coordinateSystem = new CoordinateSystemFactory().CreateFromWkt(wkt);
        }

        /// <summary>
        /// Meters for a distance in the system's unit: a projected system's linear unit, or a
        /// geographic system's angular unit along its ellipsoid's semi-major axis.
        /// </summary>
        public double ConvertDistanceToMeters(double distance)
        {
            ProjectedCoordinateSystem projected = _coordinateSystem as ProjectedCoordinateSystem;
            if (projected != null)
                return distance * projected.LinearUnit.MetersPerUnit;

            GeographicCoordinateSystem geographic = _coordinateSystem as GeographicCoordinateSystem;
            if (geographic != null)
            {
                Ellipsoid ellipsoid = geographic.HorizontalDatum.Ellipsoid;
                return distance * geographic.AngularUnit.RadiansPerUnit * ellipsoid.SemiMajorAxis * ellipsoid.AxisUnit.MetersPerUnit;
            }
            throw new NotSupportedException(_coordinateSystem.GetType().Name);
        }
    }
}
