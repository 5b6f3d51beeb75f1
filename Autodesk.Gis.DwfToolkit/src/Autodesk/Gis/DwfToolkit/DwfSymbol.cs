using System;
using System.IO;
using System.Collections;
using DwfSymbolToolkit;

namespace Autodesk.Gis.DwfToolkit
{
	public partial class DwfSymbol
	{
		public static String PNG_EXTENSION = ".png";
		public static String JPG_EXTENSION = ".jpg";
        public static String JPEG_EXTENSION = ".jpeg";
        public static String BMP_EXTENSION = ".bmp";
        public static String DIB_EXTENSION = ".dib";

		// Construction
		public unsafe DwfSymbol(string pSymbolName, void* pBuffer, UInt32 dataSize) 
		{
			char* symbolName = Module1.ToNativeWide(pSymbolName);
            // The native symbol is built in place in a 48-byte block. If the native constructor
            // throws, that block is freed before rethrowing, so the failure does not leak it.
            DwfSymbolToolkit.Symbol* pMemory = (DwfSymbolToolkit.Symbol*)Module1.AllocateMemory(48u);
            DwfSymbolToolkit.Symbol* pSymbol;
            try
            {
                // If the allocation returns null, no constructor runs and m_pInner stays null. Any
                // later member call then passes a null symbol to the native side.
                pSymbol = pMemory != null ? Module1.ConstructSymbolFromData(pMemory, symbolName, pBuffer, dataSize) : null;
            }
            catch
            {
                Module1.delete(pMemory);
                throw;
            }
            finally
            {
                // The wide copy of the name is freed whether or not the native constructor throws.
                Module1.FreeBlock(symbolName);
            }
      
            m_pInner = pSymbol;
		}

        private unsafe DwfSymbolToolkit.Symbol* m_pInner;
		//Wraps an existing native symbol (see FromCopy and DwfSymbolLibrary.GetSymbol)
		public unsafe DwfSymbol(DwfSymbolToolkit.Symbol* pInner)
		{
			// The pointer is stored as given; no native copy is made. FromCopy, GetSymbol and
			// GetSymbols all create wrappers through this constructor.
			m_pInner = pInner;
		}

		public unsafe DwfSymbol()
		{
            // This uses the same 48-byte allocate-then-construct pattern as the constructor that
            // takes data, but starts with an empty symbol.
            DwfSymbolToolkit.Symbol* pMemory = (DwfSymbolToolkit.Symbol*)Module1.AllocateMemory(48u);
            DwfSymbolToolkit.Symbol* pSymbol;
            try
            {
                pSymbol = pMemory != null ? Module1.ConstructSymbol(pMemory) : null;
            }
            catch
            {
                Module1.delete(pMemory);
                throw;
            }
            m_pInner = pSymbol;
		}

        public static unsafe DwfSymbol FromCopy(DwfSymbol pOrigDwfSymbol)
        {
            DwfSymbol copiedDwfSymbol = null;
            // This returns null when the native copy yields no symbol, so callers must check the
            // result.
            DwfSymbolToolkit.Symbol* pCopiedDwfSymbol = Module1.CopySymbol(pOrigDwfSymbol.m_pInner);

            if (pCopiedDwfSymbol != null)
            {
                copiedDwfSymbol = new DwfSymbol(pCopiedDwfSymbol);
            }

            return copiedDwfSymbol;
        }

        /// <summary>
        /// Determines if a file is the right format by the file extension
        /// </summary>
        /// <param name="pFilename"></param>
        /// <returns></returns>
        public static bool IsSupportedImageFile(string pFilename)
        {
            // Invariant culture keeps the lowering the same in every locale, so ".PNG" and ".Png"
            // both match ".png". A name with no extension gives an empty string, which matches
            // nothing and returns false.
            System.String extension = System.IO.Path.GetExtension(pFilename).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            return (extension.Equals(DwfSymbol.PNG_EXTENSION) || extension.Equals(DwfSymbol.JPG_EXTENSION)
                || extension.Equals(DwfSymbol.JPEG_EXTENSION) || extension.Equals(DwfSymbol.BMP_EXTENSION)
                || extension.Equals(DwfSymbol.DIB_EXTENSION));
        }

        /// <summary>
        /// Get/set the unique name of the symbol.
        /// </summary>
        public unsafe string Name
        {
            get
            {
                return Module1.ToManagedString(Module1.GetSymbolName(m_pInner));
            }
            set
            {
                // Every string setter follows the same order: convert to a native wide string,
                // hand it to the native setter, then free the copy.
                char* symbolName = Module1.ToNativeWide(value);
                Module1.SetSymbolName(m_pInner, symbolName);
                Module1.FreeBlock(symbolName);
            }
        }

        /// <summary>
        /// Get/set the description of the symbol.
        /// </summary>
        public unsafe string Description
        {
            get
            {
                return Module1.ToManagedString(Module1.GetSymbolDescription(m_pInner));
            }
            set
            {
                char* symbolDescription = Module1.ToNativeWide(value);
                Module1.SetSymbolDescription(m_pInner, symbolDescription);
                Module1.FreeBlock(symbolDescription);
            }
        }

        /// <summary>
        /// Get/set the x offset of the symbol.
        /// </summary>
        public unsafe double XOffset
        {
            get
            {
                return Module1.GetSymbolXOffset(m_pInner);
            }
            set
            {
                Module1.SetSymbolXOffset(m_pInner, value);
            }
        }

        /// <summary>
        /// Get/set the y offset of the symbol.
        /// </summary>
        public unsafe double YOffset
        {
            get
            {
                return Module1.GetSymbolYOffset(m_pInner);
            }
            set
            {
                Module1.SetSymbolYOffset(m_pInner, value);
            }
        }

        /// <summary>
        /// Get the filename of the image associated with the symbol.
        /// </summary>
        public unsafe string Filename
        {
            get
            {
                // This is read-only here. The image filename comes from the native symbol's data
                // and is never set through this wrapper.
                return Module1.ToManagedString(Module1.GetSymbolFilename(m_pInner));
            }
        }

        /// <summary>
        /// Get/set the filename of the thumbnail associated with the symbol.
        /// </summary>
        public unsafe string ThumbnailFilename
        {
            get
            {
                return Module1.ToManagedString(Module1.GetSymbolThumbnailFilename(m_pInner));
            }
            set
            {
                char* symbolFilename = Module1.ToNativeWide(value);
                Module1.SetSymbolThumbnailFilename(m_pInner, symbolFilename);
                Module1.FreeBlock(symbolFilename);
            }
        }

        public unsafe void StartEdit()
        {
            // StartEdit and EndEdit are meant to be made as a pair around changes.
            Module1.StartSymbolEdit(m_pInner);
        }

        public unsafe void EndEdit()
        {
            Module1.EndSymbolEdit(m_pInner);
        }

        /// <summary>
        /// This exposes the raw native pointer so DwfSymbolLibrary.AddSymbol can pass it to the
        /// native library.
        /// </summary>
        public unsafe DwfSymbolToolkit.Symbol* GetInnerSymbol()
        {
            return m_pInner;
        }

        public void Dispose()
        {
            // Finalization is suppressed first because the native release happens here, so the
            // finalizer has nothing left to do.
            System.GC.SuppressFinalize(this);
            ReleaseInner();
        }
    }

    public partial class DwfSymbolLibrary
    {
        private unsafe DwfSymbolToolkit.SymbolLibrary* m_pInner;

        public unsafe DwfSymbolLibrary (string dwfFile, string[] requiredResources)
        {
			char* pDwfFileChar = Module1.ToNativeWide(dwfFile);

			// marshal the strings array
            char** arrReqResource = Module1.ToNativeWideArray(requiredResources);

            // The library object takes a 4-byte block, built in place the same way as a symbol. On
            // a constructor exception the block is freed and the exception rethrown.
            DwfSymbolToolkit.SymbolLibrary* pMemory = (DwfSymbolToolkit.SymbolLibrary*)Module1.AllocateMemory(4u);
            DwfSymbolToolkit.SymbolLibrary* pLibrary;
            try
            {
                // The array's element count goes along with the marshalled array. Passing a null
                // requiredResources throws here on Length.
                pLibrary = pMemory != null ? Module1.OpenSymbolLibraryWithResources(pMemory, pDwfFileChar, arrReqResource, requiredResources.Length) : null;
            }
            catch
            {
                Module1.delete(pMemory);
                throw;
            }
            finally
            {
                // Both the file name and the resource array are released after the open, whether
                // it succeeds, fails or throws.
                Module1.FreeBlock(pDwfFileChar);
                Module1.FreeNativeWideArray(arrReqResource);
            }
            m_pInner = pLibrary;
   		}

        public unsafe DwfSymbolLibrary(string dwfFile)
        {
			char* pDwfFileChar = Module1.ToNativeWide(dwfFile);
            DwfSymbolToolkit.SymbolLibrary* pMemory = (DwfSymbolToolkit.SymbolLibrary*)Module1.AllocateMemory(4u);
            DwfSymbolToolkit.SymbolLibrary* pLibrary;
            try
            {
                pLibrary = pMemory != null ? Module1.OpenSymbolLibrary(pMemory, pDwfFileChar) : null;
            }
            catch
            {
                Module1.delete(pMemory);
                throw;
            }
            finally
            {
                Module1.FreeBlock(pDwfFileChar);
            }
            m_pInner = pLibrary;
        }

        public unsafe DwfSymbolLibrary()
        {
            DwfSymbolToolkit.SymbolLibrary* pMemory = (DwfSymbolToolkit.SymbolLibrary*)Module1.AllocateMemory(4u);
            DwfSymbolToolkit.SymbolLibrary* pLibrary;
            try
            {
                // This creates an empty library with no file behind it. It is filled through Read
                // or AddSymbol.
                pLibrary = pMemory != null ? Module1.ConstructSymbolLibrary(pMemory) : null;
            }
            catch
            {
                Module1.delete(pMemory);
                throw;
            }
            m_pInner = pLibrary;

        }

        /// <summary>
        /// Read symbol library file (.dwfsym).
        /// </summary>
        /// <param name="pFilename">Symbol library file name to read in</param>
        public unsafe void Read(string pFilename)
        {
            char* pFilenameChar = Module1.ToNativeWide(pFilename);
            // Passing null and 0 reads the file with no required resources.
            try
            {
                Module1.ReadSymbolLibrary(m_pInner, pFilenameChar, null, 0);
            }
            finally
            {
                Module1.FreeBlock(pFilenameChar);
            }
        }

        /// <summary>
        /// Write out a symbol library file (.dwfsym).
        /// </summary>
        /// <param name="pFilename">Full file name path to write out to</param>
        public unsafe void Write(string pFilename)
        {
            // Any exception while writing is printed to the console and passed on to the caller;
            // the file name is freed either way.
            char* pFilenameChar = Module1.ToNativeWide(pFilename);
            try
            {
            Module1.WriteSymbolLibrary(m_pInner, pFilenameChar);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                Module1.FreeBlock(pFilenameChar);
            }
        }

        /// <summary>
        /// Close the file used in creation of the symbol library.
        /// </summary>
        public unsafe void Close()
        {
            // Close can be called more than once. After the first call m_pInner is null and later
            // calls do nothing.
            if (m_pInner != null)
            {
                Module1.CloseSymbolLibrary(m_pInner);
                m_pInner = null;
            }
        }

        /// <summary>
        /// Append a user defined symbol to the end of symbol library.
        /// </summary>
        /// <param name="dwfSymbol">The symbol to be added</param>
        public unsafe void AddSymbol (DwfSymbol dwfSymbol)
        {
            // The symbol's native pointer is handed over as is; the wrapper keeps pointing at the
            // same native symbol.
            Module1.AddSymbol(m_pInner, dwfSymbol.GetInnerSymbol());
        }

        /// <summary>
        /// Rename the specified symbol in this symbol library.
        /// </summary>
        /// <param name="oldSymbolName">The name of the symbol to rename</param>
        /// <param name="newSymbolName">The new name of the symbol</param>
        public unsafe void RenameSymbol(string oldSymbolName, string newSymbolName)
        {
            char* oldSymbolNameChar = Module1.ToNativeWide(oldSymbolName);
            char* newSymbolNameChar = Module1.ToNativeWide(newSymbolName);
            Module1.RenameSymbol(m_pInner, oldSymbolNameChar, newSymbolNameChar);
            Module1.FreeBlock(oldSymbolNameChar);
            Module1.FreeBlock(newSymbolNameChar);
        }

        /// <summary>
        /// Get a symbol given the unique name.
        /// </summary>
        /// <param name="pSymbolName">The name of the symbol to get</param>
        /// <returns></returns>
        public unsafe DwfSymbol GetSymbol(string pSymbolName)
        {
            DwfSymbol dwfSymbol = null;

            char* pSymbolNameChar = Module1.ToNativeWide(pSymbolName);
            // A name that is not found gives null, not an exception.
            DwfSymbolToolkit.Symbol* pDwfSymbol = Module1.FindSymbol(m_pInner, pSymbolNameChar);

            if (pDwfSymbol != null)
            {
                dwfSymbol = new DwfSymbol(pDwfSymbol);
            }
            // The name buffer is freed after the lookup, and the returned wrapper keeps only the
            // symbol pointer.
            Module1.FreeBlock(pSymbolNameChar);

            return dwfSymbol;
        }

        /// <summary>
        /// Remove a symbol with its given name.
        /// </summary>
        /// <param name="pSymbolName">The name of the symbol to remove</param>
        public unsafe void RemoveSymbol(string pSymbolName)
        {
            char* pSymbolNameChar = Module1.ToNativeWide(pSymbolName);

            Module1.RemoveSymbol(m_pInner, pSymbolNameChar);
            Module1.FreeBlock(pSymbolNameChar);
        }

        /// <summary>
        /// Retrieve a list of symbols.
        /// </summary>
        /// <returns></returns>
        public unsafe ArrayList GetSymbols()
        {
            ArrayList symList = new ArrayList();

			DwfSymbolToolkit.SymbolIter* iter = Module1.CreateSymbolIter(m_pInner);
            // The first NextSymbol is fetched before the loop, so an empty library returns an
            // empty list.
            DwfSymbolToolkit.Symbol* symNative = Module1.NextSymbol(iter);

            if (symNative != null)
            {
                do
                {
                    // Each wrapper points straight at the library's native symbol; no copies are
                    // made.
                    DwfSymbol symbol = new DwfSymbol(symNative);
                    symList.Add(symbol);
                    symNative = Module1.NextSymbol(iter);
                } while (symNative != null);
            }

            // The iterator is torn down in two steps: DisposeSymbolIter first, then its memory is
            // deleted.
            if (iter != null)
            {
                Module1.DisposeSymbolIter(iter);
                Module1.delete(iter);
            }

            return symList;
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            ReleaseInner();
        }
    }

    public class DwfExtent
    {
        private double m_dMinX;
        private double m_dMinY;
        private double m_dMaxX;
        private double m_dMaxY;

        public DwfExtent(double minX, double minY, double maxX, double maxY)
        {
            this.m_dMinX = minX;
            this.m_dMinY = minY;
            this.m_dMaxX = maxX;
            this.m_dMaxY = maxY;
        }

        public double MinX
        {
            get
            {
                return m_dMinX;
            }
            set
            {
                this.m_dMinX = value;
            }
        }

        public double MinY
        {
            get
            {
                return m_dMinY;
            }
            set
            {
                this.m_dMinY = value;
            }
        }

        public double MaxX
        {
            get
            {
                return m_dMaxX;
            }
            set
            {
                this.m_dMaxX = value;
            }
        }

        public double MaxY
        {
            get
            {
                return m_dMaxY;
            }
            set
            {
                this.m_dMaxY = value;
            }
        }
    }

    public class DwfUtilities
    {
        public static unsafe bool IsSupportedDwf(string dwf)
        {
            // The converted name is freed before returning.
            char* dwfChar = Module1.ToNativeWideCopy(dwf);
            bool supported = Module1.IsSupportedDwfFile(dwfChar) == 1;
            Module1.FreeBlock(dwfChar);
            return supported;
        }
    }

    public class StaticInit
    {
        public static int Initialize()
        {
            // The result starts at 1 and is overwritten by the native initialize call. It becomes
            // 0 only if that call throws, and the exception message goes to the console.
            int result = 1;
            try
            {
                result = Module1.__crt_dll_initialize();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = 0; //fail
            }

            return result;
		}

		public static int Terminate ()
		{
            // Terminate follows the same pattern as Initialize: 0 only if the native call throws.
            int result = 1;
            try
            {
                result = Module1.__crt_dll_terminate();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                result = 0; //fail
            }
            
			return result;
		}
    }
}
