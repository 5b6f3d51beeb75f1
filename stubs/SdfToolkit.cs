// Stand-in for the native SDF toolkit that SdfConverter and Module1.GetSdfVersion call; the SDF
// format is the maker's and no registry serves a reader for it. It reads a stand-in SDF file,
// a text file of its own:
//
//   SDF 3                      the first line: the format and its version, a whole number
//   17 POINT (1 2)             then one feature a line: an optional key, then the geometry as WKT
//   LINESTRING (0 0, 5 5)      a feature with no key
//
// Blank lines are skipped. The shapefile is written by NetTopologySuite.IO.Esri.Shapefile, with
// the key in the field KEY. A shapefile holds one geometry type, so features of more than one
// type, or no feature at all, in the selection throw InvalidDataException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;

namespace SdfToolkit
{
    public static unsafe class SdfFile
    {
        static readonly string[] GeometryTypes = { "POINT", "LINESTRING", "POLYGON", "MULTIPOINT", "MULTILINESTRING", "MULTIPOLYGON", "GEOMETRYCOLLECTION" };

        /// <summary>
        /// The version the file's first line names; 0 for a missing file or one that is not a
        /// stand-in SDF file.
        /// </summary>
        public static int GetSdfVersion(char* path)
        {
            string file = new string(path);
            if (!File.Exists(file))
                return 0;
            string[] first = (File.ReadLines(file).FirstOrDefault() ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int version;
            return first.Length == 2 && first[0] == "SDF" && int.TryParse(first[1], out version) ? version : 0;
        }

        /// <summary>
        /// Writes the keyed features (useKey) or the unkeyed ones of src to the shapefile dst,
        /// with a .prj of wkt unless wkt is empty. An existing dst is replaced only with
        /// overwrite.
        /// </summary>
        public static void Convert(char* src, char* dst, char* wkt, bool useKey, bool overwrite)
        {
            string source = new string(src);
            string destination = new string(dst);
            string projection = new string(wkt);
            if (GetSdfVersion(src) == 0)
                throw new InvalidDataException(source + " is not an SDF file.");
            if (File.Exists(destination) && !overwrite)
                throw new IOException(destination + " exists already.");

            WKTReader reader = new WKTReader();
            List<IFeature> features = new List<IFeature>();
            foreach (string line in File.ReadLines(source).Skip(1).Where(l => l.Trim().Length > 0))
            {
                string text = line.Trim();
                int space = text.IndexOfAny(new[] { ' ', '(' });
                string first = space < 0 ? text : text.Substring(0, space);
                string key = GeometryTypes.Contains(first.ToUpperInvariant()) ? null : first;
                if ((key != null) != useKey)
                    continue;
                Geometry geometry = reader.Read(key == null ? text : text.Substring(key.Length));
                features.Add(new Feature(geometry, new AttributesTable { { "KEY", key ?? "" } }));
            }
            if (features.Select(f => Shapefile.GetShapeType(f.Geometry)).Distinct().Count() != 1)
                throw new InvalidDataException(source + " holds no features, or features of more than one type, to export.");

            Shapefile.WriteAllFeatures(features, destination, projection.Length > 0 ? projection : null);
        }
    }
}
