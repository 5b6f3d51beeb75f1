/*
 * Exercises the DWF symbol library classes in a fresh temporary folder for each test instance.
 * Symbols are built from in-memory image bytes, given descriptions, offsets and thumbnail names,
 * written into a library file and read back in several ways. WriteLibrary produces the two-symbol
 * file that the reading, support-check and missing-resource tests open. Fields flattens a symbol
 * into one pipe-joined string, so whole symbols and ordered lists can be compared in a single
 * assertion. The constructor creates the folder, and Dispose deletes it recursively after each
 * test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Autodesk.Gis.DwfToolkit;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The symbol library through DwfSymbol.cs's classes.
    /// </summary>
    public class DwfToolkitTests : IDisposable
    {
        /// <summary>
        /// Leading image bytes. The tests expect a symbol made from these to get a .png filename
        /// and one made from Bmp to get .bmp, so the extension follows the bytes, not the name.
        /// </summary>
        static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13 };
        static readonly byte[] Bmp = { (byte)'B', (byte)'M', 0, 0, 0, 0 };
        /// <summary>
        /// A GUID-named folder per instance; xUnit builds a new instance for every test, so no two
        /// tests share files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "dwf-" + Guid.NewGuid().ToString("N"));

        public DwfToolkitTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Pins the managed array so its address stays fixed while the DwfSymbol constructor reads
        /// image.Length bytes through the pointer; the pin lasts only for that call.
        /// </summary>
        static unsafe DwfSymbol Symbol(string name, byte[] image)
        {
            fixed (byte* data = image)
                return new DwfSymbol(name, data, (uint)image.Length);
        }

        static string Fields(DwfSymbol symbol)
        {
            // Six fields in fixed order. A null or empty string leaves nothing between the bars,
            // and the doubles use the current culture's ToString, so the expected "1.5" assumes a
            // dot separator.
            return string.Join("|", symbol.Name, symbol.Filename, symbol.Description, symbol.XOffset, symbol.YOffset, symbol.ThumbnailFilename);
        }

        static string[] Fields(ArrayList symbols)
        {
            // Casts each ArrayList element, so an element of any other type throws
            // InvalidCastException.
            return symbols.Cast<DwfSymbol>().Select(Fields).ToArray();
        }

        /// <summary>
        /// Star gets every field set and Dot keeps the defaults; they are added in that order,
        /// which the read tests expect back unchanged.
        /// </summary>
        string WriteLibrary()
        {
            DwfSymbolLibrary library = new DwfSymbolLibrary();
            DwfSymbol star = Symbol("Star", Png);
            star.Description = "A star";
            star.XOffset = 1.5;
            star.YOffset = -2;
            star.ThumbnailFilename = "Star_thumb.png";
            library.AddSymbol(star);
            library.AddSymbol(Symbol("Dot", Bmp));
            string file = Path.Combine(folder, "symbols.dwf");
            // Only the returned path is used by callers, so the library is disposed right after
            // writing.
            library.Write(file);
            library.Dispose();
            return file;
        }

        [Fact]
        public void SymbolFromImageBytesKeepsItsFieldsAndCopiesStandAlone()
        {
            DwfSymbol symbol = Symbol("Star", Png);
            Assert.Equal("Star", symbol.Name);
            Assert.Equal("Star.png", symbol.Filename);

            // Here the field changes are bracketed by StartEdit/EndEdit; WriteLibrary sets the
            // same fields without them.
            symbol.StartEdit();
            symbol.Description = "A star";
            symbol.XOffset = 1.5;
            symbol.YOffset = -2;
            symbol.ThumbnailFilename = "Star_thumb.png";
            symbol.EndEdit();
            Assert.Equal("Star|Star.png|A star|1.5|-2|Star_thumb.png", Fields(symbol));

            // The copy must not follow later changes to the source: renaming it to Moon and moving
            // XOffset to 9 leave the copy's string as it was.
            DwfSymbol copy = DwfSymbol.FromCopy(symbol);
            symbol.Name = "Moon";
            symbol.XOffset = 9;
            Assert.Equal("Star|Star.png|A star|1.5|-2|Star_thumb.png", Fields(copy));
            Assert.Equal("Dot.bmp", Symbol("Dot", Bmp).Filename);

            // A default-constructed symbol has empty strings and zero offsets, so its joined form
            // is "|||0|0|".
            DwfSymbol empty = new DwfSymbol();
            Assert.Equal("|||0|0|", Fields(empty));
            symbol.Dispose();
            copy.Dispose();
            empty.Dispose();
        }

        [Fact]
        public void SupportedImageFilesGoByExtensionInAnyCase()
        {
            // Only the extension decides, compared without case and after any path prefix: .png,
            // .jpg, .jpeg, .bmp and .dib pass.
            foreach (string name in new[] { "a.png", "b.JPG", "c.Jpeg", "d.bmp", "e.DIB", "/x/f.PnG" })
                Assert.True(DwfSymbol.IsSupportedImageFile(name), name);
            // "png" has no dot, "a.png.txt" ends in .txt, and .gif is not accepted.
            foreach (string name in new[] { "a.gif", "png", "a.png.txt", "noextension" })
                Assert.False(DwfSymbol.IsSupportedImageFile(name), name);
        }

        [Fact]
        public void WrittenLibraryOpensAgainWithTheSameSymbolsInOrder()
        {
            string file = WriteLibrary();
            string[] expected = { "Star|Star.png|A star|1.5|-2|Star_thumb.png", "Dot|Dot.bmp||0|0|" };

            // Three ways of opening must agree: the path constructor, the constructor with
            // resources that must be present, and an empty library followed by Read. Each gives
            // both symbols in write order.
            DwfSymbolLibrary opened = new DwfSymbolLibrary(file);
            Assert.Equal(expected, Fields(opened.GetSymbols()));
            DwfSymbolLibrary required = new DwfSymbolLibrary(file, new[] { "Star.png", "Star_thumb.png", "Dot.bmp" });
            Assert.Equal(expected, Fields(required.GetSymbols()));
            DwfSymbolLibrary read = new DwfSymbolLibrary();
            read.Read(file);
            Assert.Equal(expected, Fields(read.GetSymbols()));

            // Disposing a symbol returned by GetSymbol leaves the library's entry intact, so a
            // second lookup still gives all of Star's fields; an unknown name gives null.
            DwfSymbol star = read.GetSymbol("Star");
            star.Dispose();
            Assert.Equal(expected[0], Fields(read.GetSymbol("Star")));
            Assert.Null(read.GetSymbol("Sun"));

            // Renaming keeps every other field, including the Star.png filename; removal leaves
            // only the renamed symbol.
            read.RenameSymbol("Star", "Sun");
            read.RemoveSymbol("Dot");
            Assert.Equal(new[] { "Sun|Star.png|A star|1.5|-2|Star_thumb.png" }, Fields(read.GetSymbols()));

            // Writing into a folder that does not exist throws some IOException subtype, hence
            // ThrowsAny.
            Assert.ThrowsAny<IOException>(() => read.Write(Path.Combine(folder, "missing", "symbols.dwf")));

            // A second Close must not throw.
            read.Close();
            read.Close();
            opened.Dispose();
            required.Dispose();
        }

        [Fact]
        public void OnlyAWrittenLibraryIsASupportedDwf()
        {
            string file = WriteLibrary();
            string other = Path.Combine(folder, "other.dwf");
            File.WriteAllText(other, "(DWF V06.00) but no package");

            // Support depends on the package, not the header text. A file that only starts like a
            // DWF fails, a path that does not exist gives false rather than an exception, and
            // constructing a library from the unsupported file throws.
            Assert.True(DwfUtilities.IsSupportedDwf(file));
            Assert.False(DwfUtilities.IsSupportedDwf(other));
            Assert.False(DwfUtilities.IsSupportedDwf(Path.Combine(folder, "missing.dwf")));
            Assert.ThrowsAny<Exception>(() => new DwfSymbolLibrary(other));
        }

        [Fact]
        public void MissingRequiredResourceFailsTheOpen()
        {
            string file = WriteLibrary();

            // Star.png is present but Moon.png is not, so the constructor fails with
            // FileNotFoundException and its FileName names Moon.png.
            FileNotFoundException missing = Assert.Throws<FileNotFoundException>(() => new DwfSymbolLibrary(file, new[] { "Star.png", "Moon.png" }));
            Assert.Equal("Moon.png", missing.FileName);
        }

        [Fact]
        public void StaticInitStartsAndStopsTheModule()
        {
            // Initialize and Terminate each return 1 when called in start-then-stop order.
            Assert.Equal(1, StaticInit.Initialize());
            Assert.Equal(1, StaticInit.Terminate());
        }
    }
}
