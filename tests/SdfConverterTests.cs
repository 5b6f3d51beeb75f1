/*
 * Tests SdfConverter on small text files written to a temporary folder: the first line carries the
 * version, and each later line holds one feature in well-known text, optionally preceded by a
 * numeric key. The converted output is read back with NetTopologySuite's shapefile reader to
 * compare keys, geometry and the projection file. Each instance makes its own GUID-named folder in
 * the constructor and removes it in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SdfConverter on stand-in SDF files made by hand.
    /// </summary>
    public class SdfConverterTests : IDisposable
    {
        /// <summary>
        /// Written into the .prj file when a coordinate system is passed; the test reads it back
        /// and compares it as text.
        /// </summary>
        const string Wgs84 = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]";
        readonly string folder = Path.Combine(Path.GetTempPath(), "sdf-" + Guid.NewGuid().ToString("N"));

        public SdfConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each call writes a new randomly named .sdf with one line per argument, so one test can
        /// make several sources in the shared folder.
        /// </summary>
        string Sdf(params string[] lines)
        {
            string file = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".sdf");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void VersionComesFromTheFile()
        {
            // The version is the number after "SDF" on the first line. A first line without that
            // header, or a missing file, gives 0 rather than an exception.
            Assert.Equal(3, SdfConverter.GetSdfFileVersion(Sdf("SDF 3", "POINT (1 2)")));
            Assert.Equal(2, SdfConverter.GetSdfFileVersion(Sdf("SDF 2")));
            Assert.Equal(0, SdfConverter.GetSdfFileVersion(Sdf("name,x,y", "a,1,2")));
            Assert.Equal(0, SdfConverter.GetSdfFileVersion(Path.Combine(folder, "missing.sdf")));
        }

        [Theory]
        [InlineData("POINT (1 2)", "POINT (3 4)", "POINT (5 6)")]
        [InlineData("LINESTRING (0 0, 1 1)", "LINESTRING (2 2, 3 4)", "LINESTRING (5 5, 6 6)")]
        [InlineData("POLYGON ((0 0, 0 1, 1 1, 0 0))", "POLYGON ((2 2, 2 3, 3 3, 2 2))", "POLYGON ((5 5, 5 6, 6 6, 5 5))")]
        public void ConvertWritesTheFeaturesThatUseKeySelects(string keyedA, string keyedB, string unkeyed)
        {
            string source = Sdf("SDF 3", "7 " + keyedA, unkeyed, "8 " + keyedB);
            string keyedShapefile = Path.Combine(folder, "keyed.shp");
            string unkeyedShapefile = Path.Combine(folder, "unkeyed.shp");

            SdfConverter.Convert(source, keyedShapefile, Wgs84, true);
            SdfConverter.Convert(source, unkeyedShapefile, "", false);

            var keyed = Shapefile.ReadAllFeatures(keyedShapefile);
            // Trim allows for padding in the stored attribute value.
            Assert.Equal(new[] { "7", "8" }, keyed.Select(f => f.Attributes["KEY"].ToString().Trim()));
            Assert.True(keyed[1].Geometry.EqualsTopologically(new NetTopologySuite.IO.WKTReader().Read(keyedB)));
            Assert.Equal(Wgs84, File.ReadAllText(Path.ChangeExtension(keyedShapefile, ".prj")));

            var plain = Shapefile.ReadAllFeatures(unkeyedShapefile);
            Assert.Single(plain);
            Assert.True(plain[0].Geometry.EqualsTopologically(new NetTopologySuite.IO.WKTReader().Read(unkeyed)));
            // An empty coordinate system string writes no .prj at all.
            Assert.False(File.Exists(Path.ChangeExtension(unkeyedShapefile, ".prj")));
        }

        [Fact]
        public void AnExistingDestinationIsReplacedOnlyWithOverwrite()
        {
            string source = Sdf("SDF 3", "POINT (1 2)");
            string shapefile = Path.Combine(folder, "points.shp");
            SdfConverter.Convert(source, shapefile, "", false);

            // Converting onto an existing shapefile throws IOException unless the fifth argument
            // is true; then the new two-point source replaces the old file.
            Assert.Throws<IOException>(() => SdfConverter.Convert(source, shapefile, "", false));
            SdfConverter.Convert(Sdf("SDF 3", "POINT (1 2)", "POINT (3 4)"), shapefile, "", false, true);
            Assert.Equal(2, Shapefile.ReadAllFeatures(shapefile).Length);
        }
    }
}
