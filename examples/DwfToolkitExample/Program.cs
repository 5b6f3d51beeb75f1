using System;
using System.IO;
using Autodesk.Gis.DwfToolkit;

namespace DwfToolkitExample
{
    /// <summary>
    ///   symbols LIBRARY IMAGE...   builds a symbol library from the images, writes it, opens it
    ///                              again and lists its symbols with their fields
    ///   sdf FILE SHAPEFILE [KEYED] prints the SDF file's version and converts its unkeyed (or,
    ///                              with "keyed", its keyed) features to a shapefile
    /// </summary>
    static class Program
    {
        static unsafe int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "symbols")
            {
                StaticInit.Initialize();
                DwfSymbolLibrary library = new DwfSymbolLibrary();
                for (int i = 2; i < args.Length; i++)
                {
                    if (!DwfSymbol.IsSupportedImageFile(args[i]))
                        continue;
                    byte[] image = File.ReadAllBytes(args[i]);
                    fixed (byte* data = image)
                    {
                        DwfSymbol symbol = new DwfSymbol(Path.GetFileNameWithoutExtension(args[i]), data, (uint)image.Length);
                        symbol.Description = "From " + Path.GetFileName(args[i]);
                        library.AddSymbol(symbol);
                        symbol.Dispose();
                    }
                }
                library.Write(args[1]);
                library.Dispose();

                Console.WriteLine("{0} is a DWF package: {1}", args[1], DwfUtilities.IsSupportedDwf(args[1]));
                DwfSymbolLibrary opened = new DwfSymbolLibrary(args[1]);
                foreach (DwfSymbol symbol in opened.GetSymbols())
                    Console.WriteLine("{0}\t{1}\t{2}\t({3}, {4})", symbol.Name, symbol.Filename, symbol.Description, symbol.XOffset, symbol.YOffset);
                opened.Dispose();
                StaticInit.Terminate();
                return 0;
            }
            if (args.Length >= 3 && args[0] == "sdf")
            {
                Console.WriteLine("SDF version: {0}", SdfConverter.GetSdfFileVersion(args[1]));
                SdfConverter.Convert(args[1], args[2], "", args.Length > 3 && args[3] == "keyed");
                Console.WriteLine("Wrote {0}", args[2]);
                return 0;
            }
            Console.WriteLine("usage: DwfToolkitExample symbols LIBRARY IMAGE... | sdf FILE SHAPEFILE [keyed]");
            return 1;
        }
    }
}
