// Stand-in for the native DWF symbol toolkit (namespace DwfSymbolToolkit) that the symbol
// library's Module1 calls; the toolkit itself is not in the files and no registry serves it.
// The callers own the memory blocks (48 bytes for a symbol, 4 for a library, freed with free);
// the stand-in keeps an id into its own tables at the start of each block. The blocks it makes
// itself (copies, the library's own symbols, iterators) come from malloc as well.
//
// A library file is a DWF 6 package: the 12-byte header "(DWF V06.00)" followed by a zip that
// holds symbols.xml (each symbol's fields, in order) and each symbol's image under its file name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace DwfSymbolToolkit
{
    public struct Symbol { }
    public struct SymbolLibrary { }
    public struct SymbolIter { }

    public static unsafe class SymbolToolkit
    {
        const string Header = "(DWF V06.00)";

        class SymbolData
        {
            public string Name = "";
            public string Description = "";
            public double YOffset;
            public double XOffset;
            public string Filename = "";
            public string ThumbnailFilename = "";
            public byte[] Data = new byte[0];
            public int Edits;
            public readonly Dictionary<string, IntPtr> Native = new Dictionary<string, IntPtr>();

            public SymbolData Copy()
            {
                return new SymbolData { Name = Name, Description = Description, YOffset = YOffset, XOffset = XOffset, Filename = Filename, ThumbnailFilename = ThumbnailFilename, Data = Data };
            }
        }

        class Iterator
        {
            public List<IntPtr> Symbols;
            public int Next;
        }

        static readonly Dictionary<int, SymbolData> _symbols = new Dictionary<int, SymbolData>();
        static readonly Dictionary<int, List<IntPtr>> _libraries = new Dictionary<int, List<IntPtr>>();
        static readonly Dictionary<int, Iterator> _iterators = new Dictionary<int, Iterator>();
        static int _nextId = 1;
        static readonly object _idLock = new object();

        [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl)]
        static extern void* malloc(UIntPtr size);

        static int Register<T>(Dictionary<int, T> table, T value, void* block)
        {
            lock (_idLock)
            {
                int id = _nextId++;
                table[id] = value;
                *(int*)block = id;
                return id;
            }
        }

        static SymbolData Data(Symbol* symbol)
        {
            return _symbols[*(int*)symbol];
        }

        static List<IntPtr> Library(SymbolLibrary* library)
        {
            return _libraries[*(int*)library];
        }

        static Symbol* Place(SymbolData data, Symbol* block)
        {
            Register(_symbols, data, block);
            return block;
        }

        static string Text(char* text)
        {
            return text == null ? "" : new string(text);
        }

        /// <summary>
        /// The symbol's field as a native string that stays valid until the field changes.
        /// </summary>
        static char* Native(SymbolData data, string field, string value)
        {
            IntPtr native;
            if (data.Native.TryGetValue(field, out native))
            {
                if (new string((char*)native) == value)
                    return (char*)native;
                Marshal.FreeHGlobal(native);
            }
            native = Marshal.StringToHGlobalUni(value);
            data.Native[field] = native;
            return (char*)native;
        }

        /// <summary>
        /// The extension of the image format that data starts with.
        /// </summary>
        static string ImageExtension(byte[] data)
        {
            if (data.Length >= 8 && data.Take(8).SequenceEqual(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }))
                return ".png";
            if (data.Length >= 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF)
                return ".jpg";
            if (data.Length >= 2 && data[0] == (byte)'B' && data[1] == (byte)'M')
                return ".bmp";
            throw new ArgumentException("The symbol data is not a PNG, JPEG or BMP image.");
        }

        // A symbol.

        public static Symbol* ConstructSymbol(Symbol* block)
        {
            return Place(new SymbolData(), block);
        }

        public static Symbol* ConstructSymbolFromData(Symbol* block, char* name, void* data, uint size)
        {
            byte[] bytes = new byte[size];
            Marshal.Copy((IntPtr)data, bytes, 0, (int)size);
            string label = Text(name);
            return Place(new SymbolData { Name = label, Data = bytes, Filename = label + ImageExtension(bytes) }, block);
        }

        public static Symbol* CopySymbol(Symbol* original)
        {
            return Place(Data(original).Copy(), (Symbol*)malloc((UIntPtr)48));
        }

        public static char* GetSymbolName(Symbol* symbol) { return Native(Data(symbol), "Name", Data(symbol).Name); }
        public static void SetSymbolName(Symbol* symbol, char* value) { Data(symbol).Name = Text(value); }
        public static char* GetSymbolDescription(Symbol* symbol) { return Native(Data(symbol), "Description", Data(symbol).Description); }
        public static void SetSymbolDescription(Symbol* symbol, char* value) { Data(symbol).Description = Text(value); }
        public static char* GetSymbolThumbnailFilename(Symbol* symbol) { return Native(Data(symbol), "ThumbnailFilename", Data(symbol).ThumbnailFilename); }
        public static void SetSymbolThumbnailFilename(Symbol* symbol, char* value) { Data(symbol).ThumbnailFilename = Text(value); }
        public static char* GetSymbolFilename(Symbol* symbol) { return Native(Data(symbol), "Filename", Data(symbol).Filename); }
        public static double GetSymbolYOffset(Symbol* symbol) { return Data(symbol).YOffset; }
        public static void SetSymbolYOffset(Symbol* symbol, double value) { Data(symbol).YOffset = value; }
        public static double GetSymbolXOffset(Symbol* symbol) { return Data(symbol).XOffset; }
        public static void SetSymbolXOffset(Symbol* symbol, double value) { Data(symbol).XOffset = value; }

        /// <summary>
        /// Opens an edit of the symbol; edits nest.
        /// </summary>
        public static void StartSymbolEdit(Symbol* symbol)
        {
            Data(symbol).Edits++;
        }

        /// <summary>
        /// Closes the edit that StartSymbolEdit opened.
        /// </summary>
        public static void EndSymbolEdit(Symbol* symbol)
        {
            SymbolData data = Data(symbol);
            if (data.Edits == 0)
                throw new InvalidOperationException("The symbol is not being edited.");
            data.Edits--;
        }

        // A library.

        public static SymbolLibrary* ConstructSymbolLibrary(SymbolLibrary* block)
        {
            Register(_libraries, new List<IntPtr>(), block);
            return block;
        }

        public static SymbolLibrary* OpenSymbolLibrary(SymbolLibrary* block, char* file)
        {
            return OpenSymbolLibraryWithResources(block, file, null, 0);
        }

        public static SymbolLibrary* OpenSymbolLibraryWithResources(SymbolLibrary* block, char* file, char** requiredResources, int count)
        {
            Register(_libraries, Place(ReadPackage(Text(file), requiredResources, count)), block);
            return block;
        }

        public static void ReadSymbolLibrary(SymbolLibrary* library, char* file, char** requiredResources, int count)
        {
            _libraries[*(int*)library] = Place(ReadPackage(Text(file), requiredResources, count));
        }

        public static void CloseSymbolLibrary(SymbolLibrary* library)
        {
            _libraries.Remove(*(int*)library);
        }

        public static void AddSymbol(SymbolLibrary* library, Symbol* symbol)
        {
            Library(library).Add((IntPtr)CopySymbol(symbol));
        }

        public static Symbol* FindSymbol(SymbolLibrary* library, char* name)
        {
            string label = Text(name);
            return (Symbol*)Library(library).FirstOrDefault(s => Data((Symbol*)s).Name == label);
        }

        public static void RenameSymbol(SymbolLibrary* library, char* oldName, char* newName)
        {
            Symbol* symbol = FindSymbol(library, oldName);
            if (symbol != null)
                Data(symbol).Name = Text(newName);
        }

        public static void RemoveSymbol(SymbolLibrary* library, char* name)
        {
            Symbol* symbol = FindSymbol(library, name);
            if (symbol != null)
                Library(library).Remove((IntPtr)symbol);
        }

        public static SymbolIter* CreateSymbolIter(SymbolLibrary* library)
        {
            SymbolIter* block = (SymbolIter*)malloc((UIntPtr)4);
            Register(_iterators, new Iterator { Symbols = new List<IntPtr>(Library(library)) }, block);
            return block;
        }

        public static Symbol* NextSymbol(SymbolIter* iterator)
        {
            Iterator state = _iterators[*(int*)iterator];
            return state.Next < state.Symbols.Count ? (Symbol*)state.Symbols[state.Next++] : null;
        }

        public static void DisposeSymbolIter(SymbolIter* iterator)
        {
            _iterators.Remove(*(int*)iterator);
        }

        // The package.

        /// <summary>
        /// Writes the library as a DWF 6 package.
        /// </summary>
        public static void WriteSymbolLibrary(SymbolLibrary* library, char* file)
        {
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                XElement manifest = new XElement("Symbols");
                foreach (IntPtr pointer in Library(library))
                {
                    SymbolData data = Data((Symbol*)pointer);
                    manifest.Add(new XElement("Symbol",
                        new XAttribute("Name", data.Name), new XAttribute("Description", data.Description),
                        new XAttribute("XOffset", data.XOffset.ToString("R", CultureInfo.InvariantCulture)),
                        new XAttribute("YOffset", data.YOffset.ToString("R", CultureInfo.InvariantCulture)),
                        new XAttribute("Filename", data.Filename), new XAttribute("ThumbnailFilename", data.ThumbnailFilename)));
                    if (data.Data.Length > 0)
                    {
                        using (Stream entry = archive.CreateEntry(data.Filename).Open())
                            entry.Write(data.Data, 0, data.Data.Length);
                    }
                }
                using (Stream entry = archive.CreateEntry("symbols.xml").Open())
                    new XDocument(manifest).Save(entry);
            }
            using (FileStream output = File.Create(Text(file)))
            {
                byte[] header = Encoding.ASCII.GetBytes(Header);
                output.Write(header, 0, header.Length);
                zip.WriteTo(output);
            }
        }

        /// <summary>
        /// 1 when the file is a package this toolkit reads, else 0.
        /// </summary>
        public static int IsSupportedDwfFile(char* file)
        {
            try
            {
                ReadPackage(Text(file), null, 0);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the package's symbols; a required resource that the package does not hold
        /// throws.
        /// </summary>
        static List<SymbolData> ReadPackage(string file, char** requiredResources, int count)
        {
            byte[] content = File.ReadAllBytes(file);
            if (content.Length < Header.Length || Encoding.ASCII.GetString(content, 0, Header.Length) != Header)
                throw new InvalidDataException(file + " is not a DWF 6 package.");
            List<SymbolData> symbols = new List<SymbolData>();
            HashSet<string> resources = new HashSet<string>();
            using (ZipArchive archive = new ZipArchive(new MemoryStream(content, Header.Length, content.Length - Header.Length)))
            {
                ZipArchiveEntry manifest = archive.GetEntry("symbols.xml");
                if (manifest == null)
                    throw new InvalidDataException(file + " holds no symbols.");
                foreach (ZipArchiveEntry entry in archive.Entries)
                    resources.Add(entry.FullName);
                using (Stream input = manifest.Open())
                {
                    foreach (XElement element in XDocument.Load(input).Root.Elements("Symbol"))
                    {
                        SymbolData data = new SymbolData
                        {
                            Name = (string)element.Attribute("Name"),
                            Description = (string)element.Attribute("Description"),
                            XOffset = double.Parse((string)element.Attribute("XOffset"), CultureInfo.InvariantCulture),
                            YOffset = double.Parse((string)element.Attribute("YOffset"), CultureInfo.InvariantCulture),
                            Filename = (string)element.Attribute("Filename"),
                            ThumbnailFilename = (string)element.Attribute("ThumbnailFilename"),
                        };
                        ZipArchiveEntry image = archive.GetEntry(data.Filename);
                        if (image != null)
                        {
                            MemoryStream bytes = new MemoryStream();
                            using (Stream input2 = image.Open())
                                input2.CopyTo(bytes);
                            data.Data = bytes.ToArray();
                        }
                        if (data.ThumbnailFilename.Length > 0)
                            resources.Add(data.ThumbnailFilename);
                        symbols.Add(data);
                    }
                }
            }
            for (int i = 0; i < count; i++)
            {
                string resource = Text(requiredResources[i]);
                if (!resources.Contains(resource))
                    throw new FileNotFoundException(file + " does not hold the resource " + resource + ".", resource);
            }
            return symbols;
        }

        /// <summary>
        /// The symbols in new blocks of their own.
        /// </summary>
        static List<IntPtr> Place(List<SymbolData> symbols)
        {
            return symbols.Select(data => (IntPtr)Place(data, (Symbol*)malloc((UIntPtr)48))).ToList();
        }
    }
}
