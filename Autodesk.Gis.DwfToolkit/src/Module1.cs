/*
 * Bridges managed callers to native code: it declares imports from the C runtime, the C++ standard
 * library, GDI, user32 and kernel32, forwards symbol-library operations to SymbolToolkit, and
 * works on native records through raw pointers at fixed byte offsets. The font, pen, brush,
 * rectangle and transform helpers read and write those offsets directly, so each layout used here
 * has to match the native structure exactly. A font record caches a TrueType font pointer at
 * offset 112, which the metric and width helpers create on demand and which the setters for face,
 * weight, italic, underline and charset discard. The transform setters store window and viewport
 * bounds and then call UpdateTransformScale, whose two scales every point mapping reads. The
 * remaining members keep module start-up and exit state: initialization flags, exit-callback
 * lists, a locale facet list, and a GCHandle-backed state object guarded by a depth counter.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using Autodesk.Gis.DwfToolkit;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first OnAppDomainUnload call through Interlocked.Exchange, so the exit work
	/// there runs at most once until ResetExitGuard puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitGuard;
	/// <summary>
	/// ProgressStateA to ProgressStateD are only touched in this class by their Reset methods,
	/// which restore each to its default value.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateA;
	/// <summary>
	/// Turned on by __crt_dll_initialize and off by __crt_dll_terminate and ResetInitialized;
	/// nothing else in this class reads it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool IsInitialized;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateB;
	/// <summary>
	/// OnAppDomainUnload does nothing while this is 0; ResetExitRegistered sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitRegistered;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateC;
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateD;
	/// <summary>
	/// Set to 32 when _initatexit_app_domain allocates the 128-byte exit-list block for the
	/// application domain.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;
	/// <summary>
	/// Holds the list start in the form _encode_pointer returns, so it has to pass through
	/// _decode_pointer before being used as an address.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	/// <summary>
	/// _initatexit_app_domain sets it equal to the start pointer at the moment the list block is
	/// created.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	/// <summary>
	/// Raw form of the GCHandle that GetManagedStateObject rebuilds with GCHandle.FromIntPtr; null
	/// makes that method return null.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* ManagedHandlePointer;
	/// <summary>
	/// Nesting count for EnterStateLock; when ExitStateLock or ReleaseStateLock brings it back to
	/// 0, FreeStateHandle is called.
	/// </summary>
	[FixedAddressValueType]
	internal static int LockDepth;

	/// <summary>
	/// Bound to the CRT free, so it is the matching release for blocks from AllocateMemory,
	/// AllocateBlock and malloc; blocks from Marshal.AllocHGlobal or StringToHGlobalUni need
	/// Marshal.FreeHGlobal instead.
	/// </summary>
	[DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);
	/// <summary>
	/// Bound to the CRT malloc, which returns null when a request cannot be met; CacheTrueTypeFont
	/// and AddFacetNode test for null before writing into the block.
	/// </summary>
	[DllImport("msvcrt", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocateMemory(uint p0);
	/// <summary>
	/// The std string imports use the thiscall convention, so the first pointer is the string
	/// object the member acts on and must point at a constructed string that has not been disposed.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdString* AssignString(std.StdString* p0, std.StdString* p1);
	[DllImport("msvcp80", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DisposeString(std.StdString* p0);
	[DllImport("msvcp80", EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* GetStringBuffer(std.StdString* p0);
	[DllImport("msvcp80", EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@PB_W@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* AppendText(std.StdWideString* p0, char* p1);
	[DllImport("msvcp80", EntryPoint = "??1?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DisposeWideString(std.StdWideString* p0);
	/// <summary>
	/// With no EntryPoint given, the runtime looks the function up by the method name itself, so
	/// renaming this or any other import without an EntryPoint changes which export is bound.
	/// </summary>
	[DllImport("msvcp80", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.NativeExchangeOperator* AssignVector(std.NativeExchangeOperator* p0, std.NativeExchangeOperator* p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fclose(_iobuf* p0);
	/// <summary>
	/// Returns the number of whole items read, which is less than the requested count at end of
	/// file or on a read error.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);
	/// <summary>
	/// Returns null when the file cannot be opened; a stream it does return must later go to
	/// fclose.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf* _wfopen(char* p0, char* p1);
	/// <summary>
	/// Returns 0 and fills the stat record on success, and -1 when the path cannot be examined.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _wstat64i32(char* p0, _stat64i32* p1);
	/// <summary>
	/// Returns 0 when the path allows the access mode in p1 and -1 otherwise; mode 0 only tests
	/// that the path exists.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _waccess(char* p0, int p1);
	/// <summary>
	/// Each forwarding member like this passes its arguments unchanged to the SymbolToolkit method
	/// of the same name, so ownership, failure behaviour and any required call order are those of
	/// that method.
	/// </summary>
	public static unsafe DwfSymbolToolkit.Symbol* CopySymbol(DwfSymbolToolkit.Symbol* original) => DwfSymbolToolkit.SymbolToolkit.CopySymbol(original);
	/// <summary>
	/// Externs that carry MethodImplOptions.Unmanaged but no DllImport have their bodies in
	/// unmanaged code rather than in an exported library function, and PreserveSig keeps their
	/// signatures exactly as written.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void GetSymbolPoints(DwfSymbolToolkit.Symbol* p0, double* p1, int* p2, int p3);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolPoints(DwfSymbolToolkit.Symbol* p0, double* p1, int p2, int p3);
	/// <summary>
	/// SetSymbolPenColor feeds this the three low bytes of a color value, lowest byte first.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolColor(DwfSymbolToolkit.Symbol* p0, int p1, int p2, int p3);
	public static unsafe void EndSymbolEdit(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.EndSymbolEdit(symbol);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolImage(DwfSymbolToolkit.Symbol* p0, void* p1, int p2, int p3, double p4, double p5, double p6, double p7);
	public static unsafe void StartSymbolEdit(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.StartSymbolEdit(symbol);
	public static unsafe void SetSymbolThumbnailFilename(DwfSymbolToolkit.Symbol* symbol, char* value) => DwfSymbolToolkit.SymbolToolkit.SetSymbolThumbnailFilename(symbol, value);
	public static unsafe char* GetSymbolThumbnailFilename(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolThumbnailFilename(symbol);
	public static unsafe char* GetSymbolFilename(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolFilename(symbol);
	public static unsafe void SetSymbolYOffset(DwfSymbolToolkit.Symbol* symbol, double value) => DwfSymbolToolkit.SymbolToolkit.SetSymbolYOffset(symbol, value);
	public static unsafe void SetSymbolXOffset(DwfSymbolToolkit.Symbol* symbol, double value) => DwfSymbolToolkit.SymbolToolkit.SetSymbolXOffset(symbol, value);
	public static unsafe double GetSymbolYOffset(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolYOffset(symbol);
	public static unsafe double GetSymbolXOffset(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolXOffset(symbol);
	public static unsafe void SetSymbolDescription(DwfSymbolToolkit.Symbol* symbol, char* value) => DwfSymbolToolkit.SymbolToolkit.SetSymbolDescription(symbol, value);
	public static unsafe char* GetSymbolDescription(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolDescription(symbol);
	public static unsafe void SetSymbolName(DwfSymbolToolkit.Symbol* symbol, char* value) => DwfSymbolToolkit.SymbolToolkit.SetSymbolName(symbol, value);
	public static unsafe char* GetSymbolName(DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.GetSymbolName(symbol);
	public static unsafe DwfSymbolToolkit.Symbol* ConstructSymbolFromData(DwfSymbolToolkit.Symbol* block, char* name, void* data, uint size) => DwfSymbolToolkit.SymbolToolkit.ConstructSymbolFromData(block, name, data, size);
	public static unsafe DwfSymbolToolkit.Symbol* ConstructSymbol(DwfSymbolToolkit.Symbol* block) => DwfSymbolToolkit.SymbolToolkit.ConstructSymbol(block);
	/// <summary>
	/// A second binding of the CRT malloc; CopyVerticesToDouble, GetFontFaceForSymbol and
	/// ToNativeFaceName allocate through it, and their results go back through FreeBlock or another
	/// free binding.
	/// </summary>
	[DllImport("msvcrt", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocateBlock(uint p0);
	[DllImport("msvcrt", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* AssignException(std.exception* p0, std.exception* p1);
	/// <summary>
	/// Also the CRT free; ApplyFontToSymbol uses it to drop the face name it got from
	/// GetFontFaceForSymbol.
	/// </summary>
	[DllImport("msvcrt", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FreeBlock(void* p0);
	[DllImport("msvcrt", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DisposeException(std.exception* p0);
	public static unsafe void CloseSymbolLibrary(DwfSymbolToolkit.SymbolLibrary* library) => DwfSymbolToolkit.SymbolToolkit.CloseSymbolLibrary(library);
	public static unsafe void WriteSymbolLibrary(DwfSymbolToolkit.SymbolLibrary* library, char* file) => DwfSymbolToolkit.SymbolToolkit.WriteSymbolLibrary(library, file);
	public static unsafe void ReadSymbolLibrary(DwfSymbolToolkit.SymbolLibrary* library, char* file, char** requiredResources, int count) => DwfSymbolToolkit.SymbolToolkit.ReadSymbolLibrary(library, file, requiredResources, count);
	/// <summary>
	/// DisposeSymbolIterFlags calls this first and only then decides whether to free the iterator
	/// memory.
	/// </summary>
	public static unsafe void DisposeSymbolIter(DwfSymbolToolkit.SymbolIter* iterator) => DwfSymbolToolkit.SymbolToolkit.DisposeSymbolIter(iterator);
	public static unsafe DwfSymbolToolkit.Symbol* NextSymbol(DwfSymbolToolkit.SymbolIter* iterator) => DwfSymbolToolkit.SymbolToolkit.NextSymbol(iterator);
	public static unsafe DwfSymbolToolkit.SymbolIter* CreateSymbolIter(DwfSymbolToolkit.SymbolLibrary* library) => DwfSymbolToolkit.SymbolToolkit.CreateSymbolIter(library);
	public static unsafe void RemoveSymbol(DwfSymbolToolkit.SymbolLibrary* library, char* name) => DwfSymbolToolkit.SymbolToolkit.RemoveSymbol(library, name);
	public static unsafe DwfSymbolToolkit.Symbol* FindSymbol(DwfSymbolToolkit.SymbolLibrary* library, char* name) => DwfSymbolToolkit.SymbolToolkit.FindSymbol(library, name);
	public static unsafe void RenameSymbol(DwfSymbolToolkit.SymbolLibrary* library, char* oldName, char* newName) => DwfSymbolToolkit.SymbolToolkit.RenameSymbol(library, oldName, newName);
	public static unsafe void AddSymbol(DwfSymbolToolkit.SymbolLibrary* library, DwfSymbolToolkit.Symbol* symbol) => DwfSymbolToolkit.SymbolToolkit.AddSymbol(library, symbol);
	public static unsafe DwfSymbolToolkit.SymbolLibrary* OpenSymbolLibraryWithResources(DwfSymbolToolkit.SymbolLibrary* block, char* file, char** requiredResources, int count) => DwfSymbolToolkit.SymbolToolkit.OpenSymbolLibraryWithResources(block, file, requiredResources, count);
	public static unsafe DwfSymbolToolkit.SymbolLibrary* OpenSymbolLibrary(DwfSymbolToolkit.SymbolLibrary* block, char* file) => DwfSymbolToolkit.SymbolToolkit.OpenSymbolLibrary(block, file);
	public static unsafe DwfSymbolToolkit.SymbolLibrary* ConstructSymbolLibrary(DwfSymbolToolkit.SymbolLibrary* block) => DwfSymbolToolkit.SymbolToolkit.ConstructSymbolLibrary(block);
	public static unsafe int IsSupportedDwfFile(char* file) => DwfSymbolToolkit.SymbolToolkit.IsSupportedDwfFile(file);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char** SplitString(char* p0, int* p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* p0);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void GetTextBounds(char* p0, char* p1, double* p2, double* p3, double* p4, double* p5);
	/// <summary>
	/// Takes an explicit character count in p2, where AppendText takes terminated text.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@PB_WI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* AppendTextCount(std.StdWideString* p0, char* p1, uint p2);
	[DllImport("msvcp80", EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@ABV12@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* AppendWideString(std.StdWideString* p0, std.StdWideString* p1);
	[DllImport("msvcp80", EntryPoint = "??4?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV01@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* AssignWideString(std.StdWideString* p0, std.StdWideString* p1);
	[DllImport("msvcp80", EntryPoint = "?c_str@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEPB_WXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* GetWideStringBuffer(std.StdWideString* p0);
	/// <summary>
	/// MarshalAs U1 reads the result as a one-byte bool instead of the four-byte default used for
	/// bool returns.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "?empty@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool IsWideStringEmpty(std.StdWideString* p0);
	/// <summary>
	/// GetTextCodePage compares this result with 2 as the last of its three tests.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetTextCharset(HDC__* p0);
	/// <summary>
	/// Converts p2 points in the array at p1 from logical to device coordinates in place, and
	/// returns 0 on failure.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int LPtoDP(HDC__* p0, tagPOINT* p1, int p2);
	/// <summary>
	/// Parses an unsigned number in base p2 and stores in p1 where parsing stopped, which equals
	/// the input pointer when no digits were found.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint wcstoul(char* p0, char** p1, int p2);
	/// <summary>
	/// Same end-pointer rule as wcstoul, for a floating-point value.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe double wcstod(char* p0, char** p1);
	/// <summary>
	/// Declared Cdecl, so unlike the string members above no object is passed implicitly; p0 is the
	/// string and p1 the text it is compared with, and the one-byte bool result needs U1.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "??$?8_WU?$char_traits@_W@std@@V?$allocator@_W@1@@std@@YA_NABV?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@0@PB_W@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool WideStringEquals(std.StdWideString* p0, char* p1);
	/// <summary>
	/// Returns null when the locale cannot be set, and otherwise a pointer into CRT-owned storage
	/// that a later call may overwrite.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* _wsetlocale(int p0, char* p1);
	/// <summary>
	/// Returns a pointer to the first match inside p0, or null when p1 does not occur.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* wcsstr(char* p0, char* p1);
	/// <summary>
	/// With p3 set to 0 it returns the number of points in the current path, so a first call can
	/// size the point and type buffers before the real one.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetPath(HDC__* p0, tagPOINT* p1, byte* p2, int p3);
	/// <summary>
	/// Replaces each curve in the device context's path with line segments, which has to happen
	/// before GetPath when only straight segments are wanted.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FlattenPath(HDC__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetBkMode(HDC__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetObjectType(void* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetTextAlign(HDC__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetTextColor(HDC__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetBkColor(HDC__* p0);
	/// <summary>
	/// Returns the number of bytes written, and with a null p2 returns the size needed instead;
	/// GetObject below only forwards to it.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetObjectW(void* p0, int p1, void* p2);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GetCurrentObject(HDC__* p0, uint p1);
	/// <summary>
	/// FindFirstFileW signals failure with INVALID_HANDLE_VALUE, not null, and any other handle it
	/// returns has to be closed here.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FindClose(void* p0);
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* FindFirstFileW(char* p0, _WIN32_FIND_DATAW* p1);
	/// <summary>
	/// After this call the metafile device context is gone, and the returned handle must eventually
	/// reach DeleteEnhMetaFile.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HENHMETAFILE__* CloseEnhMetaFile(HDC__* p0);
	/// <summary>
	/// A null file name in p1 records the metafile in memory, and the bounds in p2 are in
	/// hundredths of a millimetre.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HDC__* CreateEnhMetaFileW(HDC__* p0, char* p1, tagRECT* p2, char* p3);
	/// <summary>
	/// With p1 set to 0 and p2 null it returns the header size needed; otherwise it copies up to p1
	/// bytes.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetEnhMetaFileHeader(HENHMETAFILE__* p0, uint p1, tagENHMETAHEADER* p2);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteEnhMetaFile(HENHMETAFILE__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HENHMETAFILE__* GetEnhMetaFileW(char* p0);
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int CloseClipboard();
	/// <summary>
	/// The handle returned stays owned by the clipboard and is usable only between OpenClipboard
	/// and CloseClipboard.
	/// </summary>
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GetClipboardData(uint p0);
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int IsClipboardFormatAvailable(uint p0);
	/// <summary>
	/// Must succeed before GetClipboardData is called, and every successful open needs a
	/// CloseClipboard.
	/// </summary>
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int OpenClipboard(HWND__* p0);
	/// <summary>
	/// The size field at the start of p0 must be set to the structure size before the call, or the
	/// call fails.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetVersionExW(_OSVERSIONINFOW* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int EndPath(HDC__* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int MoveToEx(HDC__* p0, int p1, int p2, tagPOINT* p3);
	/// <summary>
	/// BeginPath opens a path bracket that MoveToEx and drawing calls add to, and EndPath closes it
	/// before FlattenPath or GetPath can read the path.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int BeginPath(HDC__* p0);
	/// <summary>
	/// Copies at most p2 characters and adds no terminator when the source is at least that long,
	/// so the caller has to terminate the result.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* wcsncpy(char* p0, char* p1, uint p2);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int PlayEnhMetaFileRecord(HDC__* p0, tagHANDLETABLE* p1, tagENHMETARECORD* p2, uint p3);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetCurrentPositionEx(HDC__* p0, tagPOINT* p1);
	/// <summary>
	/// Every device context from GetDC must come back through ReleaseDC with the same window
	/// handle.
	/// </summary>
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ReleaseDC(HWND__* p0, HDC__* p1);
	/// <summary>
	/// Passing 0 in p4 and null in p5 returns the buffer size the outline needs; p6 must point at a
	/// transform matrix, and failure returns uint.MaxValue.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetGlyphOutlineW(HDC__* p0, uint p1, uint p2, _GLYPHMETRICS* p3, uint p4, void* p5, _MAT2* p6);
	/// <summary>
	/// Returns the object previously selected, which has to be selected back before a created
	/// object is passed to DeleteObject.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* SelectObject(HDC__* p0, void* p1);
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HDC__* GetDC(HWND__* p0);
	/// <summary>
	/// The font it creates stays alive until DeleteObject, and must not be deleted while it is
	/// still selected into a device context.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HFONT__* CreateFontIndirectW(tagLOGFONTW* p0);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DeleteObject(void* p0);
	/// <summary>
	/// Compares case-insensitively and returns 0 for equal text; FontsEqual relies on it for the
	/// face name.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _wcsicmp(char* p0, char* p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void* p0);
	/// <summary>
	/// May move the block; on failure it returns null and leaves the old block allocated.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* realloc(void* p0, uint p1);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* malloc(uint p0);
	/// <summary>
	/// Constructs an empty wide string in memory the caller provides; InitABCWidths runs it on the
	/// start of its record.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* CreateWideString(std.StdWideString* p0);
	[DllImport("msvcp80", EntryPoint = "??4?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV01@PB_W@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.StdWideString* AssignText(std.StdWideString* p0, char* p1);
	/// <summary>
	/// With p1 set to 0 and p2 null it returns the size needed; it returns 0 for fonts that have no
	/// outline metrics.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetOutlineTextMetricsW(HDC__* p0, uint p1, _OUTLINETEXTMETRICW* p2);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetTextMetricsW(HDC__* p0, tagTEXTMETRICW* p1);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetDeviceCaps(HDC__* p0, int p1);
	[DllImport("user32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int GetSystemMetrics(int p0);
	/// <summary>
	/// Stock objects belong to the system and are never deleted.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GetStockObject(int p0);
	/// <summary>
	/// Fills one entry of p3 per character from p1 through p2 inclusive, so p3 needs p2 - p1 + 1
	/// entries.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetCharABCWidthsW(HDC__* p0, uint p1, uint p2, _ABC* p3);
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetRasterizerCaps(_RASTERIZER_STATUS* p0, uint p1);
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern uint GetVersion();
	/// <summary>
	/// Sets up the module's native state: the module is attached and initialized.
	/// </summary>
	public static int __crt_dll_initialize()
	{
		// 1 is not uint.MaxValue, so once this runs IsProcessShutdown answers true and
		// IsCrtRunning returns true at its second test.
		__native_vcclrit_reason = 1u;
		IsInitialized = true;
		return 1;
	}
	/// <summary>
	/// Tears the module's native state down again: the module is detached.
	/// </summary>
	public static int __crt_dll_terminate()
	{
		// 0 is also not uint.MaxValue, so after this call IsProcessShutdown and the second test of
		// IsCrtRunning still answer true.
		IsInitialized = false;
		__native_vcclrit_reason = 0u;
		return 1;
	}
	/// <summary>
	/// Writes p1 into p0 only when the current value equals p2, and returns the value found before
	/// the call either way.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedCompareExchange(int* p0, int p1, int p2);
	/// <summary>
	/// Writes p1 unconditionally and returns the previous value.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedExchange(int* p0, int p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolFontRotation(DwfSymbolToolkit.Symbol* p0, double p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolFontHeight(DwfSymbolToolkit.Symbol* p0, double p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolFontItalic(DwfSymbolToolkit.Symbol* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolFontBold(DwfSymbolToolkit.Symbol* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolFontName(DwfSymbolToolkit.Symbol* p0, char* p1);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AddSymbolText(DwfSymbolToolkit.Symbol* p0, double p1, double p2, char* p3);
	/// <summary>
	/// DrawEllipseSymbol supplies the center in p1 and p2, the axes in p3 and p4, the fill type in
	/// p5 and the start and end angles in p6 and p7.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AddSymbolEllipse(DwfSymbolToolkit.Symbol* p0, double p1, double p2, double p3, double p4, int p5, double p6, double p7);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AddSymbolPolygons(DwfSymbolToolkit.Symbol* p0, double* p1, int* p2, int p3);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AddSymbolPolyline(DwfSymbolToolkit.Symbol* p0, double* p1, int p2, int p3);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetSymbolLineWeight(DwfSymbolToolkit.Symbol* p0, double p1);
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int UnmapViewOfFile(void* p0);
	/// <summary>
	/// Converts old-style metafile bits into an enhanced metafile and returns null on failure; a
	/// result it does return needs DeleteEnhMetaFile.
	/// </summary>
	[DllImport("gdi32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HENHMETAFILE__* SetWinMetaFileBits(uint p0, byte* p1, HDC__* p2, tagMETAFILEPICT* p3);
	/// <summary>
	/// Returns null on failure; a view it does return must be released with UnmapViewOfFile.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* MapViewOfFile(void* p0, uint p1, uint p2, uint p3, uint p4);
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CloseHandle(void* p0);
	/// <summary>
	/// Returns null on failure, unlike CreateFileW, and a handle it does return must go to
	/// CloseHandle.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* CreateFileMappingW(void* p0, _SECURITY_ATTRIBUTES* p1, uint p2, uint p3, uint p4, char* p5);
	/// <summary>
	/// Returns INVALID_HANDLE_VALUE on failure, not null, so a null test does not detect a failed
	/// open.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();
	/// <summary>
	/// Pauses the calling thread for p0 milliseconds.
	/// </summary>
	[DllImport("kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);
	[DllImport("msvcm80", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void ReportError(string p0, Exception p1);
	[DllImport("msvcm80", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void ReportMessage(string p0);
	[DllImport("msvcm80", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void ReportFatal();
	[DllImport("msvcm80", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void ChainException(Exception p0, Exception p1);
	/// <summary>
	/// RegisterUnloadEvents hands OnAppDomainUnload to this.
	/// </summary>
	[DllImport("msvcm80", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void RegisterExitHandler(EventHandler p0);
	/// <summary>
	/// RunExitCallbacks calls this only while NativeCrtStarted is set.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
	[DllImport("msvcrt", EntryPoint = "?terminate@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void terminate();
	[DllImport("msvcp80", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.locale.facet* AddRefFacet(std.locale.facet* p0);
	/// <summary>
	/// _Fac_tidy_m brackets its list walk with this and UnlockFacetMutex, both with lock id 0.
	/// </summary>
	[DllImport("msvcp80", EntryPoint = "?_Lockit_ctor@_Lockit@std@@SAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void LockFacetMutex(int p0);
	[DllImport("msvcp80", EntryPoint = "?_Lockit_dtor@_Lockit@std@@SAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void UnlockFacetMutex(int p0);
	/// <summary>
	/// _AtModuleExit_m calls this when _atexit_m_appdomain returns nonzero.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void abort();
	/// <summary>
	/// _initatexit_m and _initatexit_app_domain store the exit-list start in encoded form; reading
	/// the address back needs _decode_pointer.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* p0);
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* p0);
	/// <summary>
	/// Gives the encoded form of null, which is the value to compare encoded pointers with instead
	/// of null itself.
	/// </summary>
	[DllImport("msvcrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Hands back its argument unchanged.
	/// </summary>
	internal static unsafe DwfStringUtil* GetStringUtil(DwfStringUtil* _this)
	{
		return _this;
	}

	/// <summary>
	/// Has an empty body, so releasing does nothing here.
	/// </summary>
	internal static unsafe void ReleaseStringUtil(DwfStringUtil* _this)
	{
	}

	/// <summary>
	/// Returns a copy of value in a block from AllocateMemory, which the caller frees with delete
	/// or free. The text first goes to a temporary HGlobal copy, a scan finds its length, and the
	/// characters plus terminator are copied out before the temporary is freed. Because the scan
	/// stops at the first '\0', an embedded null cuts the copy short. For "abc" the scan stops
	/// after 3 characters, count is 4, and 8 bytes are requested.
	/// </summary>
	internal static unsafe char* ToNativeWide(string value)
	{
		char* hglobal = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
		char* end = hglobal;
		while (*end != '\0')
		{
			end++;
		}
		uint count = (uint)(end - hglobal) + 1u;
		// Doubling a count above int.MaxValue would wrap around, so such counts request
		// uint.MaxValue instead, a size the allocator cannot satisfy.
		uint size = count <= 2147483647u ? count << 1 : uint.MaxValue;
		char* copy = (char*)AllocateMemory(size);
		char* source = hglobal;
		char* target = copy;
		char ch;
		// A do-while loop, so the terminating '\0' is copied as well.
		do
		{
			ch = *source++;
			*target++ = ch;
		}
		while (ch != '\0');
		// The temporary comes from StringToHGlobalUni, so it is released with FreeHGlobal; the
		// returned copy does not depend on it.
		Marshal.FreeHGlobal(new IntPtr(hglobal));
		return copy;
	}

	/// <summary>
	/// Does exactly what ToNativeWide does, step for step, and its result is freed the same way.
	/// </summary>
	internal static unsafe char* ToNativeWideCopy(string value)
	{
		char* hglobal = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
		char* end = hglobal;
		while (*end != '\0')
		{
			end++;
		}
		uint count = (uint)(end - hglobal) + 1u;
		uint size = count <= 2147483647u ? count << 1 : uint.MaxValue;
		char* copy = (char*)AllocateMemory(size);
		char* source = hglobal;
		char* target = copy;
		char ch;
		do
		{
			ch = *source++;
			*target++ = ch;
		}
		while (ch != '\0');
		Marshal.FreeHGlobal(new IntPtr(hglobal));
		return copy;
	}

	/// <summary>
	/// Builds an array of native wide strings, each made by ToNativeWide, all in CRT memory;
	/// FreeNativeWideArray releases the strings and then the array. For { "a", "bc" } the array has
	/// three slots: two string pointers and a final null.
	/// </summary>
	internal static unsafe char** ToNativeWideArray(string[] strings)
	{
		// One extra slot holds the null terminator that FreeNativeWideArray relies on to stop.
		// A slot holds a pointer, 8 bytes on a 64-bit runtime.
		uint count = (uint)(strings.Length + 1);
		// If count times the pointer size would not fit in a uint, uint.MaxValue is requested
		// instead of a wrapped, too-small size.
		uint size = count <= uint.MaxValue / (uint)sizeof(char*) ? count * (uint)sizeof(char*) : uint.MaxValue;
		char** result = (char**)AllocateMemory(size);
		int index = 0;
		for (; index < strings.Length; index++)
		{
			result[index] = ToNativeWide(strings[index]);
		}
		// index equals strings.Length here, so this writes the extra slot; an empty input gives a
		// one-slot array holding only null.
		result[index] = null;
		return result;
	}

	/// <summary>
	/// Frees each string up to the first null slot and then the array itself, so it fits arrays
	/// shaped like those from ToNativeWideArray.
	/// </summary>
	internal static unsafe void FreeNativeWideArray(char** array)
	{
		for (int index = 0; array[index] != null; index++)
		{
			delete(array[index]);
		}
		delete(array);
	}

	/// <summary>
	/// Returns a pointer into the font record, not a copy, so writes through it change the font;
	/// the name field runs from offset 4 up to the weight at 72.
	/// </summary>
	internal static unsafe char* GetFontFaceName(MetaFont* _this)
	{
		return (char*)((byte*)_this + 4);
	}

	/// <summary>
	/// ApplyFontToSymbol treats a weight above 400 as bold, so 400 itself is not bold while 700 is.
	/// </summary>
	internal static unsafe int GetFontWeight(MetaFont* _this)
	{
		return *(int*)((byte*)_this + 72);
	}

	/// <summary>
	/// ApplyFontToSymbol treats only the value 1 as italic.
	/// </summary>
	internal static unsafe int GetFontItalic(MetaFont* _this)
	{
		return *(int*)((byte*)_this + 76);
	}

	/// <summary>
	/// Scales the integer at offset 84 by charHeight over the value at offset 76, the one
	/// GetFontUnitsPerEm reads. With 1638 at 84, 2048 at 76 and a height of 10, the result is 1638
	/// × 10 / 2048 ≈ 8.0. The division is done in floating point, so a 0 at offset 76 gives
	/// infinity or NaN rather than an exception; InitTrueTypeFont starts that field at 1.
	/// </summary>
	internal static unsafe float ScaleFontX(MetaTrueTypeFont* _this, float charHeight)
	{
		byte* font = (byte*)_this;
		return (float)((float)*(int*)(font + 84) * (double)charHeight / (float)*(int*)(font + 76));
	}

	/// <summary>
	/// Same scaling as ScaleFontX, applied to the integer at offset 88.
	/// </summary>
	internal static unsafe float ScaleFontY(MetaTrueTypeFont* _this, float charHeight)
	{
		byte* font = (byte*)_this;
		return (float)((float)*(int*)(font + 88) * (double)charHeight / (float)*(int*)(font + 76));
	}

	/// <summary>
	/// Same scaling again, applied to the integer at offset 92.
	/// </summary>
	internal static unsafe float ScaleFontZ(MetaTrueTypeFont* _this, float charHeight)
	{
		byte* font = (byte*)_this;
		return (float)((float)*(int*)(font + 92) * (double)charHeight / (float)*(int*)(font + 76));
	}

	/// <summary>
	/// The 16-bit value at offset 108 is marshaled back as a two-byte character; InitTrueTypeFont
	/// starts it at 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U2)]
	internal static unsafe char GetFontFirstChar(MetaTrueTypeFont* _this)
	{
		return (char)*(ushort*)((byte*)_this + 108);
	}

	/// <summary>
	/// The counterpart of GetFontFirstChar, reading the 16-bit value at offset 110.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U2)]
	internal static unsafe char GetFontLastChar(MetaTrueTypeFont* _this)
	{
		return (char)*(ushort*)((byte*)_this + 110);
	}

	/// <summary>
	/// Copies nothing and returns _this, so assignment leaves the target as it was.
	/// </summary>
	[SpecialName]
	internal static unsafe std._Container_base_aux* AssignContainerBase(std._Container_base_aux* _this, std._Container_base_aux* other)
	{
		return _this;
	}

	/// <summary>
	/// The message lives as a narrow string at offset 12 of the exception object;
	/// GetRuntimeErrorText reads the same offset.
	/// </summary>
	internal static unsafe sbyte* GetLogicErrorText(std.logic_error* _this)
	{
		return GetStringBuffer((std.StdString*)((byte*)_this + 12));
	}

	internal static unsafe sbyte* GetRuntimeErrorText(std.runtime_error* _this)
	{
		return GetStringBuffer((std.StdString*)((byte*)_this + 12));
	}

	/// <summary>
	/// Reads the buffer's data pointer at offset 8 and steps index points from it, with no bounds
	/// check; index 3 lands 24 bytes in, since a point here is two floats.
	/// </summary>
	internal static unsafe PointF* GetPointAt(PointBuffer* _this, int index)
	{
		return *(PointF**)((byte*)_this + 8) + index;
	}

	/// <summary>
	/// GetIntBufferData and GetIntBufferStart perform the same read of the data pointer at offset
	/// 8.
	/// </summary>
	internal static unsafe int* GetIntBufferData(IntBuffer* _this)
	{
		return *(int**)((byte*)_this + 8);
	}

	/// <summary>
	/// Like GetPointAt there is no bounds check; index counts ints, so index 2 is 8 bytes past the
	/// start.
	/// </summary>
	internal static unsafe int* GetIntAt(IntBuffer* _this, int index)
	{
		return *(int**)((byte*)_this + 8) + index;
	}

	internal static unsafe int* GetIntBufferStart(IntBuffer* _this)
	{
		return *(int**)((byte*)_this + 8);
	}

	internal static unsafe PointF* ZeroPoint(PointF* _this)
	{
		float* point = (float*)_this;
		point[0] = 0f;
		point[1] = 0f;
		return _this;
	}

	/// <summary>
	/// Runs DisposeSymbolIter and then frees the memory only when bit 1 of flags is set. The
	/// pointer is returned either way, so after a freeing call the result must not be dereferenced.
	/// </summary>
	internal static unsafe void* DisposeSymbolIterFlags(DwfSymbolToolkit.SymbolIter* _this, uint flags)
	{
		DisposeSymbolIter(_this);
		if ((flags & 1u) != 0u)
		{
			delete(_this);
		}
		return _this;
	}

	/// <summary>
	/// Math.Abs throws OverflowException for int.MinValue, which has no positive counterpart in
	/// int.
	/// </summary>
	internal static int AbsoluteValue(int value)
	{
		return Math.Abs(value);
	}

	/// <summary>
	/// The visibility field sits at offset 20, just past the line-pen fields at 4 to 16 that an
	/// edge pen shares with a line pen.
	/// </summary>
	internal static unsafe int GetPenVisible(MetaEdgePen* _this)
	{
		return *(int*)((byte*)_this + 20);
	}

	/// <summary>
	/// Turns EdgePensEqual into 1 for different and 0 for equal; BrushesNotEqual and FontsNotEqual
	/// do the same for their types.
	/// </summary>
	internal static unsafe int PensNotEqual(MetaEdgePen* _this, MetaEdgePen* pen)
	{
		return EdgePensEqual(_this, pen) == 0 ? 1 : 0;
	}

	internal static unsafe int BrushesNotEqual(MetaBrush* _this, MetaBrush* brush)
	{
		return BrushesEqual(_this, brush) == 0 ? 1 : 0;
	}

	internal static unsafe int FontsNotEqual(MetaFont* _this, MetaFont* font)
	{
		return FontsEqual(_this, font) == 0 ? 1 : 0;
	}

	/// <summary>
	/// Points at floats 4 to 7 of the transform, the viewport bounds that the SetTransformViewport
	/// family writes.
	/// </summary>
	internal static unsafe RectF* GetTransformExtent(MetaTransform* _this)
	{
		return (RectF*)((byte*)_this + 16);
	}

	/// <summary>
	/// Maps x as (x − window origin) × x scale + viewport origin, reading the window origin at
	/// offset 32, the viewport origin at 36 and the scale at 48; y uses offsets 40, 44 and 56. With
	/// window origin 0, viewport origin 100 and scale 2, x = 5 becomes 110. Each coordinate is read
	/// before its own output is written, so inPoint and outPoint may be the same point.
	/// </summary>
	internal static unsafe void TransformPointToDevice(MetaTransform* _this, PointF* inPoint, PointF* outPoint)
	{
		byte* transform = (byte*)_this;
		float* source = (float*)inPoint;
		float* target = (float*)outPoint;
		target[0] = (float)(((double)source[0] - *(float*)(transform + 32)) * *(double*)(transform + 48) + *(float*)(transform + 36));
		target[1] = (float)(((double)source[1] - *(float*)(transform + 40)) * *(double*)(transform + 56) + *(float*)(transform + 44));
	}

	/// <summary>
	/// Passes the edge pen to ResetLinePen as a line pen, which fits because both keep the line
	/// fields at the same offsets, as CopyEdgePen and EdgePensEqual also assume.
	/// </summary>
	internal static unsafe void ResetEdgePen(MetaEdgePen* _this)
	{
		ResetLinePen((MetaLinePen*)_this);
	}

	/// <summary>
	/// NeedsVertexSplit and NeedsPolygonSplit return 0 whenever this flag at offset 272 is 0.
	/// </summary>
	internal static unsafe void SetEnableFlag(Autodesk.Gis.DwfToolkit.EmfReader* _this, int enable)
	{
		*(int*)((byte*)_this + 272) = enable;
	}

	internal static unsafe int GetEnableFlag(Autodesk.Gis.DwfToolkit.EmfReader* _this)
	{
		return *(int*)((byte*)_this + 272);
	}

	internal static unsafe int IsTransparentBackground(Autodesk.Gis.DwfToolkit.EmfReader* _this, HDC__* hEnumDC)
	{
		// GetBkMode answers 1 (TRANSPARENT) or 2 (OPAQUE).
		return GetBkMode(hEnumDC) == 1 ? 1 : 0;
	}

	/// <summary>
	/// Asks ResizePointBuffer for nVertices points in the buffer at offset 248, fills them through
	/// ConvertVertices, maps them in place with the transform at offset 560 and hands them to
	/// OutputPolyline.
	/// </summary>
	internal static unsafe void DrawPolyline(Autodesk.Gis.DwfToolkit.EmfReader* _this, HDC__* hEnumDC, _POINTL* vertices, uint nVertices)
	{
		PointF* points = ResizePointBuffer((PointBuffer*)((byte*)_this + 248), (int)nVertices);
		ConvertVertices(_this, hEnumDC, vertices, nVertices, points);
		TransformPoints((MetaTransform*)((byte*)_this + 560), points, (int)nVertices, points);
		OutputPolyline(_this, hEnumDC, points, (int)nVertices);
	}

	/// <summary>
	/// The same steps as DrawPolyline, for vertices given as pairs of short coordinates.
	/// </summary>
	internal static unsafe void DrawPolylineShort(Autodesk.Gis.DwfToolkit.EmfReader* _this, HDC__* hEnumDC, tagPOINTS* vertices, uint nVertices)
	{
		PointF* points = ResizePointBuffer((PointBuffer*)((byte*)_this + 248), (int)nVertices);
		ConvertVertices(_this, hEnumDC, vertices, nVertices, points);
		TransformPoints((MetaTransform*)((byte*)_this + 560), points, (int)nVertices, points);
		OutputPolyline(_this, hEnumDC, points, (int)nVertices);
	}

	/// <summary>
	/// Writes the smallest and largest x and y into extent as left, bottom, right and top. A count
	/// of 0 or less returns at once and leaves extent untouched. For (1,5), (4,2) and (0,3) the
	/// result is left 0, bottom 2, right 4, top 5.
	/// </summary>
	internal static unsafe void ComputePointsBounds(Autodesk.Gis.DwfToolkit.EmfReader* _this, PointF* points, int nPoints, RectF* extent)
	{
		if (nPoints <= 0)
		{
			return;
		}
		float* source = (float*)points;
		float* bounds = (float*)extent;
		bounds[2] = source[0];
		bounds[0] = source[0];
		bounds[3] = source[1];
		bounds[1] = source[1];
		// Seeding with the first point makes min equal to max, so a coordinate below the minimum
		// can never also be above the maximum and the else-if misses nothing.
		for (int index = 1; index < nPoints; index++)
		{
			float x = source[index * 2];
			float y = source[index * 2 + 1];
			if (x < bounds[0])
			{
				bounds[0] = x;
			}
			else if (x > bounds[2])
			{
				bounds[2] = x;
			}
			if (y < bounds[1])
			{
				bounds[1] = y;
			}
			else if (y > bounds[3])
			{
				bounds[3] = y;
			}
		}
	}

	/// <summary>
	/// Sums the per-polygon counts; polygons of 3 and 4 vertices give 7.
	/// </summary>
	internal static unsafe int CountPolygonVertices(Autodesk.Gis.DwfToolkit.EmfReader* _this, int nPolygons, int* nPolyVerts)
	{
		int total = 0;
		for (int index = 0; index < nPolygons; index++)
		{
			total += nPolyVerts[index];
		}
		return total;
	}

	/// <summary>
	/// Only inputs above 16384 vertices qualify, so exactly 16384 gives 0, and nothing qualifies
	/// while the flag at offset 272 is 0.
	/// </summary>
	internal static unsafe int NeedsVertexSplit(Autodesk.Gis.DwfToolkit.EmfReader* _this, int nVertices)
	{
		return *(int*)((byte*)_this + 272) != 0 && nVertices > 16384 ? 1 : 0;
	}

	/// <summary>
	/// The polygon count is checked first, and the vertex sum is computed only when the count alone
	/// does not decide. 3000 polygons give 1 without summing; 10 polygons of 2000 vertices sum to
	/// 20000, above 16384, and also give 1.
	/// </summary>
	internal static unsafe int NeedsPolygonSplit(Autodesk.Gis.DwfToolkit.EmfReader* _this, int nPolygons, int* nPolyVerts)
	{
		if (*(int*)((byte*)_this + 272) != 0 && (nPolygons > 2048 || CountPolygonVertices(_this, nPolygons, nPolyVerts) > 16384))
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 42 only when the integer at offset 292 is 2, the value at offset 280 exceeds 4 and
	/// the device context's text charset is 2; any other combination gives 0. The charset query
	/// runs last, only after both reader fields pass.
	/// </summary>
	internal static unsafe uint GetTextCodePage(Autodesk.Gis.DwfToolkit.EmfReader* _this, HDC__* hEnumDC)
	{
		byte* reader = (byte*)_this;
		if (*(int*)(reader + 292) == 2 && *(uint*)(reader + 280) > 4u && GetTextCharset(hEnumDC) == 2)
		{
			return 42u;
		}
		return 0u;
	}

	/// <summary>
	/// Sets all four edges to 0, a zero-size rectangle at the origin.
	/// </summary>
	internal static unsafe RectF* ClearRectF(RectF* _this)
	{
		float* rect = (float*)_this;
		rect[0] = 0f;
		rect[1] = 0f;
		rect[2] = 0f;
		rect[3] = 0f;
		return _this;
	}

	/// <summary>
	/// Makes a zero-size rectangle at the point, the starting state that ExpandRectToPoint and
	/// ExpandRectToCoords grow from.
	/// </summary>
	internal static unsafe void SetRectFromPoint(RectF* _this, PointF* point)
	{
		float* rect = (float*)_this;
		float x = ((float*)point)[0];
		float y = ((float*)point)[1];
		rect[2] = x;
		rect[0] = x;
		rect[3] = y;
		rect[1] = y;
	}

	internal static unsafe void ExpandRectToPoint(RectF* _this, PointF* point)
	{
		ExpandRectToCoords(_this, ((float*)point)[0], ((float*)point)[1]);
	}

	/// <summary>
	/// When the rectangles touch or overlap, shrinks _this to their common part and returns 1;
	/// otherwise leaves it unchanged and returns 0. For (0,0,10,10) and (5,5,20,20), _this becomes
	/// (5,5,10,10).
	/// </summary>
	internal static unsafe int UnionRect(RectF* _this, RectF* box)
	{
		int overlaps = RectsIntersect(_this, box);
		if (overlaps != 0)
		{
			float* rect = (float*)_this;
			float* other = (float*)box;
			if (rect[0] < other[0])
			{
				rect[0] = other[0];
			}
			if (rect[2] > other[2])
			{
				rect[2] = other[2];
			}
			if (rect[1] < other[1])
			{
				rect[1] = other[1];
			}
			if (rect[3] > other[3])
			{
				rect[3] = other[3];
			}
		}
		return overlaps;
	}

	/// <summary>
	/// Subtracts in double and narrows to float; a rectangle whose right edge lies left of its left
	/// edge gives a negative width.
	/// </summary>
	internal static unsafe float GetRectWidth(RectF* _this)
	{
		float* rect = (float*)_this;
		return (float)((double)rect[2] - rect[0]);
	}

	internal static unsafe float GetRectHeight(RectF* _this)
	{
		float* rect = (float*)_this;
		return (float)((double)rect[3] - rect[1]);
	}

	internal static unsafe PointF* SetPoint(PointF* _this, float x, float y)
	{
		float* point = (float*)_this;
		point[0] = x;
		point[1] = y;
		return _this;
	}

	/// <summary>
	/// Compares exactly, with no tolerance, and a NaN coordinate makes the points unequal even to
	/// themselves.
	/// </summary>
	internal static unsafe int PointsNotEqual(PointF* _this, PointF* point)
	{
		float* first = (float*)_this;
		float* second = (float*)point;
		return first[0] == second[0] && first[1] == second[1] ? 0 : 1;
	}

	internal static unsafe PointF* GetPointBufferData(PointBuffer* _this)
	{
		return *(PointF**)((byte*)_this + 8);
	}

	internal static unsafe PointF* GetPointBufferStart(PointBuffer* _this)
	{
		return *(PointF**)((byte*)_this + 8);
	}

	/// <summary>
	/// The same zero-size start as SetRectFromPoint, taken from separate coordinates.
	/// </summary>
	internal static unsafe void SetRectFromCoords(RectF* _this, float x, float y)
	{
		float* rect = (float*)_this;
		rect[2] = x;
		rect[0] = x;
		rect[3] = y;
		rect[1] = y;
	}

	/// <summary>
	/// The else-if relies on the rectangle already having left ≤ right and bottom ≤ top, as the
	/// SetRectFrom helpers leave it.
	/// </summary>
	internal static unsafe void ExpandRectToCoords(RectF* _this, float x, float y)
	{
		float* rect = (float*)_this;
		if (x < rect[0])
		{
			rect[0] = x;
		}
		else if (x > rect[2])
		{
			rect[2] = x;
		}
		if (y < rect[1])
		{
			rect[1] = y;
		}
		else if (y > rect[3])
		{
			rect[3] = y;
		}
	}

	/// <summary>
	/// Edges are inclusive, so rectangles that only share a border intersect: (0,0,5,5) and
	/// (5,0,9,5) give 1.
	/// </summary>
	internal static unsafe int RectsIntersect(RectF* _this, RectF* box)
	{
		float* rect = (float*)_this;
		float* other = (float*)box;
		return rect[0] <= other[2] && rect[2] >= other[0] && rect[1] <= other[3] && rect[3] >= other[1] ? 1 : 0;
	}

	/// <summary>
	/// Steps one UTF-16 unit, so a surrogate pair takes two steps.
	/// </summary>
	internal static unsafe char* _wcsinc(char* current)
	{
		return current + 1;
	}

	internal static unsafe int GetObject(void* handle, int size, void* buffer)
	{
		return GetObjectW(handle, size, buffer);
	}

	/// <summary>
	/// The divisor of ScaleFontX, ScaleFontY and ScaleFontZ.
	/// </summary>
	internal static unsafe int GetFontUnitsPerEm(MetaTrueTypeFont* _this)
	{
		return *(int*)((byte*)_this + 76);
	}

	/// <summary>
	/// The field that SetFontCharSet writes.
	/// </summary>
	internal static unsafe int GetFontCharSet(MetaFont* _this)
	{
		return *(int*)((byte*)_this + 120);
	}

	/// <summary>
	/// Six floats: the x and y of the three spline points.
	/// </summary>
	internal static unsafe GlyphPolygonizer.QSpline* ClearQuadraticSpline(GlyphPolygonizer.QSpline* _this)
	{
		float* spline = (float*)_this;
		for (int index = 0; index < 6; index++)
		{
			spline[index] = 0f;
		}
		return _this;
	}

	/// <summary>
	/// Measures how far the third spline point lies from the line through the first two and returns
	/// 1 when the squared distance is within the tolerance at offset 8. Differences are taken in
	/// 1/64 units and converted with ConvertFixedToFloat. For p0 (0,0), p1 (64,0) and p2 (128,64),
	/// dx1 1, dy1 0, dx2 2 and dy2 1 give a projection of 2 and a squared error of 1, so the spline
	/// is flat when the tolerance is at least 1.
	/// </summary>
	internal static unsafe int IsSplineFlat(GlyphPolygonizer* _this, GlyphPolygonizer.QSpline* qSpline)
	{
		float* spline = (float*)qSpline;
		float dx1 = ConvertFixedToFloat(_this, (int)((double)spline[2] - spline[0]));
		float dx2 = ConvertFixedToFloat(_this, (int)((double)spline[4] - spline[0]));
		float dy1 = ConvertFixedToFloat(_this, (int)((double)spline[3] - spline[1]));
		float dy2 = ConvertFixedToFloat(_this, (int)((double)spline[5] - spline[1]));
		int flat = 1;
		float lengthSquared = (float)((double)dx1 * dx1 + (double)dy1 * dy1);
		// When the first two points coincide there is no direction to measure from, and the spline
		// counts as flat.
		if (lengthSquared != 0f)
		{
			float projection = (float)(((double)dy2 * dy1 + (double)dx2 * dx1) / lengthSquared);
			float errorX = (float)(dx2 - (double)projection * dx1);
			float errorY = (float)(dy2 - (double)projection * dy1);
			flat = (double)errorX * errorX + (double)errorY * errorY <= *(float*)((byte*)_this + 8) ? 1 : 0;
		}
		return flat;
	}

	/// <summary>
	/// Reads val as a number with six fractional bits: the low six bits give sixty-fourths and the
	/// arithmetic shift gives the whole part. 100 becomes 36/64 + 1 = 1.5625, and −1 becomes 63/64
	/// − 1 = −0.015625, both exactly val / 64.
	/// </summary>
	internal static unsafe float ConvertFixedToFloat(GlyphPolygonizer* _this, int val)
	{
		return (float)((float)(val & 63) * 0.015625 + (float)(val >> 6));
	}

	/// <summary>
	/// Packs each coordinate into a value in 1/64 units: the top six bits of the 16-bit fraction
	/// are joined with the whole part shifted left by six. A whole part of 3 with fraction 0x8000
	/// gives 32 | 192 = 224, that is 3.5 × 64, and −1 with 0x8000 gives −32, that is −0.5 × 64. The
	/// result is not divided by 64, which is why IsSplineFlat converts differences back.
	/// </summary>
	internal static unsafe void ConvertFixedPoint(GlyphPolygonizer* _this, tagPOINTFX* fx, PointF* metaFloatPt)
	{
		byte* source = (byte*)fx;
		float* target = (float*)metaFloatPt;
		target[0] = (*(ushort*)source >> 10) | (*(short*)(source + 2) << 6);
		target[1] = (*(ushort*)(source + 4) >> 10) | (*(short*)(source + 6) << 6);
	}

	/// <summary>
	/// The brush fields run from offset 4 to 24 as style, color, pattern, background mode,
	/// background color and fill rule; BrushesEqual and CopyBrush cover exactly these six.
	/// </summary>
	internal static unsafe void SetBrushStyle(MetaBrush* _this, int styleIndex)
	{
		*(int*)((byte*)_this + 4) = styleIndex;
	}

	internal static unsafe void SetBrushColor(MetaBrush* _this, uint color)
	{
		*(uint*)((byte*)_this + 8) = color;
	}

	internal static unsafe void SetBrushPattern(MetaBrush* _this, int patternIndex)
	{
		*(int*)((byte*)_this + 12) = patternIndex;
	}

	internal static unsafe void SetBrushBkMode(MetaBrush* _this, int bkMode)
	{
		*(int*)((byte*)_this + 16) = bkMode;
	}

	internal static unsafe void SetBrushBkColor(MetaBrush* _this, uint bkColor)
	{
		*(uint*)((byte*)_this + 20) = bkColor;
	}

	internal static unsafe void SetBrushFillRule(MetaBrush* _this, int fillRule)
	{
		*(int*)((byte*)_this + 24) = fillRule;
	}

	/// <summary>
	/// Compares the six fields as integers and skips the first int of the record, so brushes that
	/// differ only there count as equal.
	/// </summary>
	internal static unsafe int BrushesEqual(MetaBrush* _this, MetaBrush* brush)
	{
		int* first = (int*)_this;
		int* second = (int*)brush;
		return first[1] == second[1] && first[2] == second[2] && first[3] == second[3] && first[4] == second[4] && first[5] == second[5] && first[6] == second[6] ? 1 : 0;
	}

	/// <summary>
	/// Copies the same six fields and leaves the target's first int as it was.
	/// </summary>
	internal static unsafe MetaBrush* CopyBrush(MetaBrush* _this, MetaBrush* brush)
	{
		int* target = (int*)_this;
		int* source = (int*)brush;
		for (int index = 1; index <= 6; index++)
		{
			target[index] = source[index];
		}
		return _this;
	}

	internal static unsafe void SetPenVisible(MetaEdgePen* _this, int visible)
	{
		*(int*)((byte*)_this + 20) = visible;
	}

	/// <summary>
	/// Equal only when the line-pen fields match and the visibility values at offset 20 agree.
	/// </summary>
	internal static unsafe int EdgePensEqual(MetaEdgePen* _this, MetaEdgePen* pen)
	{
		return LinePensEqual((MetaLinePen*)_this, (MetaLinePen*)pen) != 0 && *(int*)((byte*)_this + 20) == *(int*)((byte*)pen + 20) ? 1 : 0;
	}

	/// <summary>
	/// Copies the line-pen part and then the visibility value, so the fields EdgePensEqual compares
	/// match afterwards.
	/// </summary>
	internal static unsafe MetaEdgePen* CopyEdgePen(MetaEdgePen* _this, MetaEdgePen* pen)
	{
		CopyLinePen((MetaLinePen*)_this, (MetaLinePen*)pen);
		*(int*)((byte*)_this + 20) = *(int*)((byte*)pen + 20);
		return _this;
	}

	/// <summary>
	/// Takes radians, computes in double and narrows to float; Cosine and Sine below do the same.
	/// </summary>
	internal static float CosineSingle(float value)
	{
		return (float)Math.Cos(value);
	}

	internal static float SineSingle(float value)
	{
		return (float)Math.Sin(value);
	}

	internal static float Cosine(float value)
	{
		return (float)Math.Cos(value);
	}

	internal static float Sine(float value)
	{
		return (float)Math.Sin(value);
	}

	/// <summary>
	/// The TrueType record's second name at offset 112, which FillFontMetrics copies into the
	/// metrics at offset 66.
	/// </summary>
	internal static unsafe char* GetFontFaceBuffer(MetaTrueTypeFont* _this)
	{
		return (char*)((byte*)_this + 112);
	}

	/// <summary>
	/// Copies the new face with its terminator into the field at offset 4, which has to hold it
	/// before offset 72, and then drops the cached TrueType font so the next metric call builds one
	/// for the new face.
	/// </summary>
	internal static unsafe void SetFontFaceName(MetaFont* _this, char* typeFace)
	{
		byte* font = (byte*)_this;
		char* source = typeFace;
		char* target = (char*)(font + 4);
		char ch;
		do
		{
			ch = *source++;
			*target++ = ch;
		}
		while (ch != '\0');
		// The cached font was built from the old face, weight and italic; freeing it and storing
		// null makes the next lazy lookup call CreateTrueTypeFont again. free of a null pointer
		// does nothing, so an empty cache needs no test here.
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Weight at offset 72 is one of the arguments to CreateTrueTypeFont, so a change drops the
	/// cached font.
	/// </summary>
	internal static unsafe void SetFontWeight(MetaFont* _this, int weight)
	{
		byte* font = (byte*)_this;
		*(int*)(font + 72) = weight;
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Same rule as SetFontWeight, for the italic value at offset 76.
	/// </summary>
	internal static unsafe void SetFontItalic(MetaFont* _this, int italic)
	{
		byte* font = (byte*)_this;
		*(int*)(font + 76) = italic;
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Stores the magnitude, so −12 and 12 both give 12. Height is not an argument to
	/// CreateTrueTypeFont, so the cached font stays.
	/// </summary>
	internal static unsafe void SetFontCharHeight(MetaFont* _this, float charHeight)
	{
		if (charHeight < 0f)
		{
			charHeight = -charHeight;
		}
		*(float*)((byte*)_this + 80) = charHeight;
	}

	/// <summary>
	/// Stores the magnitude; GetTextWidth and GetCharABCWidths multiply it by the height, so an
	/// aspect of 0.5 at height 10 measures text at 5.
	/// </summary>
	internal static unsafe void SetFontCharAspect(MetaFont* _this, float charAspect)
	{
		if (charAspect < 0f)
		{
			charAspect = -charAspect;
		}
		*(float*)((byte*)_this + 84) = charAspect;
	}

	/// <summary>
	/// Stored as given, without reducing the angle to any range.
	/// </summary>
	internal static unsafe void SetFontRotation(MetaFont* _this, float rotateAngleDeg)
	{
		*(float*)((byte*)_this + 88) = rotateAngleDeg;
	}

	internal static unsafe void SetFontColor(MetaFont* _this, uint color)
	{
		*(uint*)((byte*)_this + 92) = color;
	}

	internal static unsafe void SetFontBkMode(MetaFont* _this, int bkMode)
	{
		*(int*)((byte*)_this + 96) = bkMode;
	}

	internal static unsafe void SetFontBkColor(MetaFont* _this, uint bkColor)
	{
		*(uint*)((byte*)_this + 100) = bkColor;
	}

	/// <summary>
	/// The unsigned cast folds negatives into huge values, so 0, 1 and 2 are kept while −1, 3 or
	/// any other value becomes 1.
	/// </summary>
	internal static unsafe void SetFontHAlign(MetaFont* _this, int hAlign)
	{
		*(int*)((byte*)_this + 104) = (uint)hAlign <= 2u ? hAlign : 1;
	}

	/// <summary>
	/// Values 0 to 4 are kept; any other, negatives included, becomes 2.
	/// </summary>
	internal static unsafe void SetFontVAlign(MetaFont* _this, int vAlign)
	{
		*(int*)((byte*)_this + 108) = (uint)vAlign <= 4u ? vAlign : 2;
	}

	/// <summary>
	/// Drops the cached font like the other face-changing setters, even though the underline at
	/// offset 116 is not an argument to CreateTrueTypeFont.
	/// </summary>
	internal static unsafe void SetFontUnderline(MetaFont* _this, int underline)
	{
		byte* font = (byte*)_this;
		*(int*)(font + 116) = underline;
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Charset at offset 120; the cached font is dropped as for the other setters.
	/// </summary>
	internal static unsafe void SetFontCharSet(MetaFont* _this, int charSet)
	{
		byte* font = (byte*)_this;
		*(int*)(font + 120) = charSet;
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Compares weight, italic, height, aspect, rotation, color, background mode and color, and
	/// both alignments, then the face name without regard to case. The cache at 112, the underline
	/// at 116 and the charset at 120 are not compared. Float fields must match exactly, and the
	/// integer tests come first, so the string comparison runs only when they all match.
	/// </summary>
	internal static unsafe int FontsEqual(MetaFont* _this, MetaFont* font)
	{
		byte* first = (byte*)_this;
		byte* second = (byte*)font;
		if (*(int*)(first + 72) == *(int*)(second + 72)
			&& *(int*)(first + 76) == *(int*)(second + 76)
			&& *(float*)(first + 80) == *(float*)(second + 80)
			&& *(float*)(first + 84) == *(float*)(second + 84)
			&& *(float*)(first + 88) == *(float*)(second + 88)
			&& *(int*)(first + 92) == *(int*)(second + 92)
			&& *(int*)(first + 96) == *(int*)(second + 96)
			&& *(int*)(first + 100) == *(int*)(second + 100)
			&& *(int*)(first + 104) == *(int*)(second + 104)
			&& *(int*)(first + 108) == *(int*)(second + 108)
			&& _wcsicmp((char*)(first + 4), (char*)(second + 4)) == 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Copies the face and the fields from 72 to 108, leaving the target's underline and charset
	/// unchanged. The target's cached font is freed and set to null instead of sharing the source's
	/// pointer, so each record owns its own cache and none is freed twice.
	/// </summary>
	internal static unsafe MetaFont* CopyFont(MetaFont* _this, MetaFont* font)
	{
		byte* target = (byte*)_this;
		byte* source = (byte*)font;
		char* sourceName = (char*)(source + 4);
		char* targetName = (char*)(target + 4);
		char ch;
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		*(int*)(target + 72) = *(int*)(source + 72);
		*(int*)(target + 76) = *(int*)(source + 76);
		*(float*)(target + 80) = *(float*)(source + 80);
		*(float*)(target + 84) = *(float*)(source + 84);
		*(float*)(target + 88) = *(float*)(source + 88);
		*(int*)(target + 92) = *(int*)(source + 92);
		*(int*)(target + 96) = *(int*)(source + 96);
		*(int*)(target + 100) = *(int*)(source + 100);
		*(int*)(target + 104) = *(int*)(source + 104);
		*(int*)(target + 108) = *(int*)(source + 108);
		delete(*(void**)(target + 112));
		*(void**)(target + 112) = null;
		return _this;
	}

	/// <summary>
	/// Fills fontMetrics from the cached TrueType font, creating it first when needed, and returns
	/// 1; when CreateTrueTypeFont gives null it fills approximate values from the record and
	/// returns 0. A null result leaves null at offset 112, so each later call tries creation again.
	/// </summary>
	internal static unsafe int GetFontMetrics(MetaFont* _this, MetaFontMetrics* fontMetrics, int fdUnits)
	{
		byte* font = (byte*)_this;
		byte* metrics = (byte*)fontMetrics;
		if (*(void**)(font + 112) == null)
		{
			*(MetaTrueTypeFont**)(font + 112) = CreateTrueTypeFont((char*)(font + 4), *(int*)(font + 72), *(int*)(font + 76));
		}
		MetaTrueTypeFont* ttFont = *(MetaTrueTypeFont**)(font + 112);
		if (ttFont != null)
		{
			FillFontMetrics(ttFont, fontMetrics);
			// With fdUnits 0 the six metrics at offsets 144 to 164 are rescaled from font units to
			// the character height. With 2048 units at offset 140 and height 10 the scale is
			// 10/2048, a metric of 1638 becomes about 8.0, and offset 140 then holds 10.
			if (fdUnits == 0)
			{
				float scale = (float)((double)*(float*)(font + 80) / *(float*)(metrics + 140));
				*(float*)(metrics + 140) = *(float*)(font + 80);
				for (int offset = 144; offset <= 164; offset += 4)
				{
					*(float*)(metrics + offset) = (float)((double)*(float*)(metrics + offset) * scale);
				}
			}
			return 1;
		}
		// The fallback copies the face name, leaves the second name empty, copies weight and
		// italic, and puts the character height into the unit slot and three metric slots, with
		// the other three metrics at 0.
		char* sourceName = (char*)(font + 4);
		char* targetName = (char*)metrics;
		char ch;
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		*(short*)(metrics + 66) = 0;
		*(int*)(metrics + 132) = *(int*)(font + 72);
		*(int*)(metrics + 136) = *(int*)(font + 76);
		*(float*)(metrics + 140) = *(float*)(font + 80);
		*(float*)(metrics + 144) = *(float*)(font + 80);
		*(float*)(metrics + 148) = 0f;
		*(float*)(metrics + 152) = 0f;
		*(float*)(metrics + 156) = 0f;
		*(float*)(metrics + 160) = *(float*)(font + 80);
		*(float*)(metrics + 164) = *(float*)(font + 80);
		return 0;
	}

	/// <summary>
	/// Measures with the height multiplied by the aspect, so aspect 0.5 and height 10 measure at 5;
	/// without a TrueType font the width is 0.
	/// </summary>
	internal static unsafe float GetTextWidth(MetaFont* _this, char* textStr)
	{
		byte* font = (byte*)_this;
		if (*(void**)(font + 112) == null)
		{
			*(MetaTrueTypeFont**)(font + 112) = CreateTrueTypeFont((char*)(font + 4), *(int*)(font + 72), *(int*)(font + 76));
		}
		MetaTrueTypeFont* ttFont = *(MetaTrueTypeFont**)(font + 112);
		if (ttFont != null)
		{
			return GetTrueTypeTextWidth(ttFont, textStr, (float)((double)*(float*)(font + 84) * *(float*)(font + 80)));
		}
		return 0f;
	}

	/// <summary>
	/// Uses the same aspect-scaled height as GetTextWidth, and sets all three widths to 0 when
	/// CreateTrueTypeFont gives null.
	/// </summary>
	internal static unsafe void GetCharABCWidths(MetaFont* _this, uint letter, float* A, float* B, float* C)
	{
		byte* font = (byte*)_this;
		if (*(void**)(font + 112) == null)
		{
			*(MetaTrueTypeFont**)(font + 112) = CreateTrueTypeFont((char*)(font + 4), *(int*)(font + 72), *(int*)(font + 76));
		}
		MetaTrueTypeFont* ttFont = *(MetaTrueTypeFont**)(font + 112);
		if (ttFont != null)
		{
			GetTrueTypeCharABCWidths(ttFont, letter, (float)((double)*(float*)(font + 84) * *(float*)(font + 80)), A, B, C);
		}
		else
		{
			*C = 0f;
			*B = 0f;
			*A = 0f;
		}
	}

	/// <summary>
	/// The returned pointer stays owned by the font record; ReleaseTrueTypeFont, CopyFont into this
	/// record and every cache-dropping setter free it, so it must not be kept across those calls or
	/// freed by the caller.
	/// </summary>
	internal static unsafe MetaTrueTypeFont* GetTrueTypeFont(MetaFont* _this)
	{
		byte* font = (byte*)_this;
		if (*(void**)(font + 112) == null)
		{
			*(MetaTrueTypeFont**)(font + 112) = CreateTrueTypeFont((char*)(font + 4), *(int*)(font + 72), *(int*)(font + 76));
		}
		return *(MetaTrueTypeFont**)(font + 112);
	}

	/// <summary>
	/// The pointer is cleared after freeing, so a second call only passes null to free, which does
	/// nothing.
	/// </summary>
	internal static unsafe void ReleaseTrueTypeFont(MetaFont* _this)
	{
		byte* font = (byte*)_this;
		delete(*(void**)(font + 112));
		*(void**)(font + 112) = null;
	}

	/// <summary>
	/// Clamps the style to 0 through 69: −5 becomes 0 and 100 becomes 69.
	/// </summary>
	internal static unsafe void SetLinePenStyle(MetaLinePen* _this, int styleIndex)
	{
		if (styleIndex < 0)
		{
			styleIndex = 0;
		}
		else if (styleIndex > 69)
		{
			styleIndex = 69;
		}
		*(int*)((byte*)_this + 4) = styleIndex;
	}

	internal static unsafe void SetLinePenColor(MetaLinePen* _this, uint color)
	{
		*(uint*)((byte*)_this + 8) = color;
	}

	internal static unsafe void SetLinePenThickness(MetaLinePen* _this, float thickness)
	{
		*(float*)((byte*)_this + 12) = thickness;
	}

	internal static unsafe void SetLinePenThicknessMode(MetaLinePen* _this, int thicknessMode)
	{
		*(int*)((byte*)_this + 16) = thicknessMode;
	}

	/// <summary>
	/// Compares style, color, thickness and thickness mode; thickness must match exactly as a
	/// float.
	/// </summary>
	internal static unsafe int LinePensEqual(MetaLinePen* _this, MetaLinePen* pen)
	{
		byte* first = (byte*)_this;
		byte* second = (byte*)pen;
		return *(int*)(first + 4) == *(int*)(second + 4) && *(int*)(first + 8) == *(int*)(second + 8) && *(float*)(first + 12) == *(float*)(second + 12) && *(int*)(first + 16) == *(int*)(second + 16) ? 1 : 0;
	}

	/// <summary>
	/// Copies the same four fields LinePensEqual compares, leaving the target's first int
	/// unchanged.
	/// </summary>
	internal static unsafe MetaLinePen* CopyLinePen(MetaLinePen* _this, MetaLinePen* pen)
	{
		byte* target = (byte*)_this;
		byte* source = (byte*)pen;
		*(int*)(target + 4) = *(int*)(source + 4);
		*(int*)(target + 8) = *(int*)(source + 8);
		*(float*)(target + 12) = *(float*)(source + 12);
		*(int*)(target + 16) = *(int*)(source + 16);
		return _this;
	}

	internal static unsafe void FreeMemory(void* memPtr)
	{
		free(memPtr);
	}

	/// <summary>
	/// Rounds halves away from zero: 2.5 gives 3, −2.5 gives −3 and −2.4 gives −2; _this is not
	/// used.
	/// </summary>
	internal static unsafe int RoundToInt(MetaTransform* _this, double x)
	{
		return x < 0.0 ? (int)(x - 0.5) : (int)(x + 0.5);
	}

	/// <summary>
	/// Applies the formula of TransformPointToDevice in double and rounds each coordinate with
	/// RoundToInt, without narrowing to float in between.
	/// </summary>
	internal static unsafe void TransformPointToInt(MetaTransform* _this, PointF* inPoint, PointI* outPoint)
	{
		byte* transform = (byte*)_this;
		float* source = (float*)inPoint;
		int* target = (int*)outPoint;
		double x = ((double)source[0] - *(float*)(transform + 32)) * *(double*)(transform + 48) + *(float*)(transform + 36);
		target[0] = RoundToInt(_this, x);
		double y = ((double)source[1] - *(float*)(transform + 40)) * *(double*)(transform + 56) + *(float*)(transform + 44);
		target[1] = RoundToInt(_this, y);
	}

	/// <summary>
	/// Sets window and viewport both to the unit square with all origins at 0. UpdateTransformScale
	/// then finds each origin at the minimum edge, extents of 1 and scales of 1, so points map
	/// unchanged.
	/// </summary>
	internal static unsafe MetaTransform* ResetTransform(MetaTransform* _this)
	{
		float* transform = (float*)_this;
		transform[0] = 0f;
		transform[2] = 1f;
		transform[1] = 0f;
		transform[3] = 1f;
		transform[4] = 0f;
		transform[6] = 1f;
		transform[5] = 0f;
		transform[7] = 1f;
		transform[8] = 0f;
		transform[9] = 0f;
		transform[10] = 0f;
		transform[11] = 0f;
		UpdateTransformScale(_this);
		return _this;
	}

	/// <summary>
	/// Copies the window and viewport bounds, reordering each pair so the minimum comes first, then
	/// copies the four origins and both scales as they are. The scales are not recomputed, so they
	/// stay those of the source.
	/// </summary>
	[SpecialName]
	internal static unsafe MetaTransform* CopyTransform(MetaTransform* _this, MetaTransform* transform)
	{
		float* target = (float*)_this;
		float* source = (float*)transform;
		for (int rect = 0; rect <= 4; rect += 4)
		{
			float left = source[rect];
			float bottom = source[rect + 1];
			float right = source[rect + 2];
			float top = source[rect + 3];
			if (left <= right)
			{
				target[rect] = left;
				target[rect + 2] = right;
			}
			else
			{
				target[rect] = right;
				target[rect + 2] = left;
			}
			if (bottom <= top)
			{
				target[rect + 1] = bottom;
				target[rect + 3] = top;
			}
			else
			{
				target[rect + 1] = top;
				target[rect + 3] = bottom;
			}
		}
		target[8] = source[8];
		target[9] = source[9];
		target[10] = source[10];
		target[11] = source[11];
		*(double*)((byte*)_this + 48) = *(double*)((byte*)transform + 48);
		*(double*)((byte*)_this + 56) = *(double*)((byte*)transform + 56);
		return _this;
	}

	/// <summary>
	/// Stores the window bounds and places the x origin at xMin when xOrientation is 1 and at xMax
	/// otherwise, and the y origin at yMin when yOrientation is 0 and at yMax otherwise. The scales
	/// are recomputed at the end, so mappings made afterwards use the new window.
	/// </summary>
	internal static unsafe void SetTransformWindow(MetaTransform* _this, float xMin, float yMin, float xMax, float yMax, int xOrientation, int yOrientation)
	{
		float* transform = (float*)_this;
		transform[0] = xMin;
		transform[1] = yMin;
		transform[2] = xMax;
		transform[3] = yMax;
		transform[8] = xOrientation == 1 ? xMin : xMax;
		transform[10] = yOrientation == 0 ? yMin : yMax;
		UpdateTransformScale(_this);
	}

	/// <summary>
	/// Same rules as SetTransformWindow, for the viewport floats 4 to 7 and the origins at 9 and
	/// 11.
	/// </summary>
	internal static unsafe void SetTransformViewport(MetaTransform* _this, float xMin, float yMin, float xMax, float yMax, int xOrientation, int yOrientation)
	{
		float* transform = (float*)_this;
		transform[4] = xMin;
		transform[5] = yMin;
		transform[6] = xMax;
		transform[7] = yMax;
		transform[9] = xOrientation == 1 ? xMin : xMax;
		transform[11] = yOrientation == 0 ? yMin : yMax;
		UpdateTransformScale(_this);
	}

	/// <summary>
	/// Takes the viewport from an integer rectangle converted to floats; origin choice and scale
	/// update follow SetTransformViewport.
	/// </summary>
	internal static unsafe void SetTransformViewportRect(MetaTransform* _this, RectI* viewport, int xOrientation, int yOrientation)
	{
		float* transform = (float*)_this;
		int* rect = (int*)viewport;
		transform[4] = rect[0];
		transform[5] = rect[1];
		transform[6] = rect[2];
		transform[7] = rect[3];
		transform[9] = xOrientation == 1 ? transform[4] : transform[6];
		transform[11] = yOrientation == 0 ? transform[5] : transform[7];
		UpdateTransformScale(_this);
	}

	/// <summary>
	/// Same as SetTransformViewport, with integer bounds converted to float first.
	/// </summary>
	internal static unsafe void SetTransformIntBounds(MetaTransform* _this, int xMin, int yMin, int xMax, int yMax, int xOrientation, int yOrientation)
	{
		float* transform = (float*)_this;
		float left = xMin;
		float bottom = yMin;
		float right = xMax;
		float top = yMax;
		transform[4] = left;
		transform[5] = bottom;
		transform[6] = right;
		transform[7] = top;
		transform[9] = xOrientation == 1 ? left : right;
		transform[11] = yOrientation == 0 ? bottom : top;
		UpdateTransformScale(_this);
	}

	/// <summary>
	/// Maps one point at a time; because each point is read before it is written, inPoints and
	/// outPoints may be the same array, as DrawPolyline passes them.
	/// </summary>
	internal static unsafe void TransformPoints(MetaTransform* _this, PointF* inPoints, int nPoints, PointF* outPoints)
	{
		for (int index = 0; index < nPoints; index++)
		{
			TransformPointToDevice(_this, inPoints + index, outPoints + index);
		}
	}

	/// <summary>
	/// The points of all polygons lie end to end in one array, and offset advances by each
	/// polygon's count. Counts { 3, 4 } put polygon 0 at indices 0 to 2 and polygon 1 at 3 to 6.
	/// </summary>
	internal static unsafe void TransformPolygons(MetaTransform* _this, PointF* inPoints, int* nPolyVerts, int nPolygons, PointF* outPoints)
	{
		int offset = 0;
		for (int polygon = 0; polygon < nPolygons; polygon++)
		{
			TransformPoints(_this, inPoints + offset, nPolyVerts[polygon], outPoints + offset);
			offset += nPolyVerts[polygon];
		}
	}

	internal static unsafe void TransformPointsToInt(MetaTransform* _this, PointF* inPoints, int nPoints, PointI* outPoints)
	{
		for (int index = 0; index < nPoints; index++)
		{
			TransformPointToInt(_this, inPoints + index, outPoints + index);
		}
	}

	/// <summary>
	/// The same walk as TransformPolygons, producing rounded integer points.
	/// </summary>
	internal static unsafe void TransformPolygonsToInt(MetaTransform* _this, PointF* inPoints, int* nPolyVerts, int nPolygons, PointI* outPoints)
	{
		int offset = 0;
		for (int polygon = 0; polygon < nPolygons; polygon++)
		{
			TransformPointsToInt(_this, inPoints + offset, nPolyVerts[polygon], outPoints + offset);
			offset += nPolyVerts[polygon];
		}
	}

	/// <summary>
	/// Undoes TransformPointToDevice: subtracts the viewport origin, divides by the scale and adds
	/// the window origin. With the earlier numbers, 110 goes back to (110 − 100) / 2 + 0 = 5. A
	/// scale of 0 yields infinity or NaN.
	/// </summary>
	internal static unsafe void InverseTransformPoint(MetaTransform* _this, PointF* inPoint, PointF* outPoint)
	{
		byte* transform = (byte*)_this;
		float* source = (float*)inPoint;
		float* target = (float*)outPoint;
		target[0] = (float)(((double)source[0] - *(float*)(transform + 36)) / *(double*)(transform + 48) + *(float*)(transform + 32));
		target[1] = (float)(((double)source[1] - *(float*)(transform + 44)) / *(double*)(transform + 56) + *(float*)(transform + 40));
	}

	/// <summary>
	/// Same as InverseTransformPoint for an integer point, converted to float first.
	/// </summary>
	internal static unsafe void InverseTransformIntPoint(MetaTransform* _this, PointI* inPoint, PointF* outPoint)
	{
		byte* transform = (byte*)_this;
		int* source = (int*)inPoint;
		float* target = (float*)outPoint;
		target[0] = (float)(((double)(float)source[0] - *(float*)(transform + 36)) / *(double*)(transform + 48) + *(float*)(transform + 32));
		target[1] = (float)(((double)(float)source[1] - *(float*)(transform + 44)) / *(double*)(transform + 56) + *(float*)(transform + 40));
	}

	/// <summary>
	/// Each extent is taken as max − min when the origin sits at the minimum edge and as min − max
	/// otherwise, so a flipped axis gets a negative scale. For window x 0 to 100 with its origin at
	/// 0 and viewport x 0 to 500 with its origin at 500, the extents are 100 and −500, the scale is
	/// −5, and x = 10 maps to (10 − 0) × −5 + 500 = 450. A zero window extent gives an infinite or
	/// NaN scale.
	/// </summary>
	internal static unsafe void UpdateTransformScale(MetaTransform* _this)
	{
		float* transform = (float*)_this;
		double windowWidth = transform[8] != transform[0] ? (double)transform[0] - transform[2] : (double)transform[2] - transform[0];
		double viewWidth = transform[9] != transform[4] ? (double)transform[4] - transform[6] : (double)transform[6] - transform[4];
		double windowHeight = transform[10] != transform[1] ? (double)transform[1] - transform[3] : (double)transform[3] - transform[1];
		double viewHeight = transform[11] != transform[5] ? (double)transform[5] - transform[7] : (double)transform[7] - transform[5];
		*(double*)((byte*)_this + 48) = viewWidth / windowWidth;
		*(double*)((byte*)_this + 56) = viewHeight / windowHeight;
	}

	/// <summary>
	/// Orders each pair so the rectangle is normalized: (5, 1, 2, 7) becomes left 2, bottom 1,
	/// right 5, top 7.
	/// </summary>
	internal static unsafe RectF* SetRectFromEdges(RectF* _this, float x1, float y1, float x2, float y2)
	{
		float* rect = (float*)_this;
		if (x1 <= x2)
		{
			rect[0] = x1;
			rect[2] = x2;
		}
		else
		{
			rect[0] = x2;
			rect[2] = x1;
		}
		if (y1 <= y2)
		{
			rect[1] = y1;
			rect[3] = y2;
		}
		else
		{
			rect[1] = y2;
			rect[3] = y1;
		}
		return _this;
	}

	internal static unsafe PointI* ClearPointI(PointI* _this)
	{
		int* point = (int*)_this;
		point[0] = 0;
		point[1] = 0;
		return _this;
	}

	/// <summary>
	/// Integer version of SetRectFromCoords.
	/// </summary>
	internal static unsafe void SetRectIFromPoint(RectI* _this, int x, int y)
	{
		int* rect = (int*)_this;
		rect[2] = x;
		rect[0] = x;
		rect[3] = y;
		rect[1] = y;
	}

	/// <summary>
	/// Integer version of ExpandRectToCoords, with the same need for a normalized rectangle.
	/// </summary>
	internal static unsafe void ExpandRectIToPoint(RectI* _this, int x, int y)
	{
		int* rect = (int*)_this;
		if (x < rect[0])
		{
			rect[0] = x;
		}
		else if (x > rect[2])
		{
			rect[2] = x;
		}
		if (y < rect[1])
		{
			rect[1] = y;
		}
		else if (y > rect[3])
		{
			rect[3] = y;
		}
	}

	/// <summary>
	/// Reads one byte at offset 80, which InitTrueTypeFont sets to 1.
	/// </summary>
	internal static unsafe byte GetFontCharSetByte(MetaTrueTypeFont* _this)
	{
		return *((byte*)_this + 80);
	}

	/// <summary>
	/// Sets defaults: weight 400 at 68, 0 at 72, 1 at 76 so the ScaleFont divisors are not 0 on a
	/// fresh record, 1 in the byte at 80, zeros for the six integers at 84 to 104 and the character
	/// range at 108 and 110, −1 at 180, and empty strings for both names at 0 and 112.
	/// </summary>
	internal static unsafe MetaTrueTypeFont* InitTrueTypeFont(MetaTrueTypeFont* _this)
	{
		byte* font = (byte*)_this;
		*(int*)(font + 68) = 400;
		*(int*)(font + 72) = 0;
		*(int*)(font + 76) = 1;
		*(font + 80) = 1;
		for (int offset = 84; offset <= 104; offset += 4)
		{
			*(int*)(font + offset) = 0;
		}
		*(short*)(font + 108) = 0;
		*(short*)(font + 110) = 0;
		*(int*)(font + 180) = -1;
		*(short*)font = 0;
		*(short*)(font + 112) = 0;
		return _this;
	}

	/// <summary>
	/// Copies the same fields InitTrueTypeFont sets, then both names with their terminators; other
	/// bytes of the target stay as they were.
	/// </summary>
	[SpecialName]
	internal static unsafe MetaTrueTypeFont* CopyTrueTypeFont(MetaTrueTypeFont* _this, MetaTrueTypeFont* ttFont)
	{
		byte* target = (byte*)_this;
		byte* source = (byte*)ttFont;
		*(int*)(target + 68) = *(int*)(source + 68);
		*(int*)(target + 72) = *(int*)(source + 72);
		*(int*)(target + 76) = *(int*)(source + 76);
		*(target + 80) = *(source + 80);
		for (int offset = 84; offset <= 104; offset += 4)
		{
			*(int*)(target + offset) = *(int*)(source + offset);
		}
		*(ushort*)(target + 108) = *(ushort*)(source + 108);
		*(ushort*)(target + 110) = *(ushort*)(source + 110);
		*(int*)(target + 180) = *(int*)(source + 180);
		char* sourceName = (char*)source;
		char* targetName = (char*)target;
		char ch;
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		sourceName = (char*)(source + 112);
		targetName = (char*)(target + 112);
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		return _this;
	}

	/// <summary>
	/// Copies the name at 0 to offset 0 of the metrics and the one at 112 to offset 66, the
	/// integers at 68 and 72 to 132 and 136, and seven values as floats: the units at 76 into 140
	/// and the six integers at 84 to 104 into 144 to 164. A units value of 2048 becomes 2048.0f.
	/// </summary>
	internal static unsafe void FillFontMetrics(MetaTrueTypeFont* _this, MetaFontMetrics* fontMetrics)
	{
		byte* font = (byte*)_this;
		byte* metrics = (byte*)fontMetrics;
		char* sourceName = (char*)font;
		char* targetName = (char*)metrics;
		char ch;
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		sourceName = (char*)(font + 112);
		targetName = (char*)(metrics + 66);
		do
		{
			ch = *sourceName++;
			*targetName++ = ch;
		}
		while (ch != '\0');
		*(int*)(metrics + 132) = *(int*)(font + 68);
		*(int*)(metrics + 136) = *(int*)(font + 72);
		*(float*)(metrics + 140) = *(int*)(font + 76);
		*(float*)(metrics + 144) = *(int*)(font + 84);
		*(float*)(metrics + 148) = *(int*)(font + 88);
		*(float*)(metrics + 152) = *(int*)(font + 92);
		*(float*)(metrics + 156) = *(int*)(font + 96);
		*(float*)(metrics + 160) = *(int*)(font + 100);
		*(float*)(metrics + 164) = *(int*)(font + 104);
	}

	/// <summary>
	/// Keeps a most-recent-first list of font copies in 32 pointer slots at offsets 4 to 128. The
	/// oldest copy at 128 is freed, every other slot moves one place toward 128, and a fresh
	/// 3256-byte copy of ttFont goes into the slot at 4. Freeing a null slot does nothing, so a
	/// cache that is not yet full needs no special case.
	/// </summary>
	internal static unsafe void CacheTrueTypeFont(MetaTTFontCache* _this, MetaTrueTypeFont* ttFont)
	{
		byte* cache = (byte*)_this;
		delete(*(void**)(cache + 128));
		for (int slot = 31; slot > 0; slot--)
		{
			*(void**)(cache + slot * 4 + 4) = *(void**)(cache + slot * 4);
		}
		MetaTrueTypeFont* memory = (MetaTrueTypeFont*)AllocateMemory(3256u);
		bool constructed = false;
		MetaTrueTypeFont* copy;
		// If copying throws, the finally block frees the raw block so it is not lost; if malloc
		// returned null, null is stored in the first slot.
		try
		{
			copy = memory != null ? CopyTrueTypeFont(memory, ttFont) : null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		*(MetaTrueTypeFont**)(cache + 4) = copy;
	}

	/// <summary>
	/// Returns _this even after freeing it, so the result must not be dereferenced when bit 1 was
	/// set.
	/// </summary>
	internal static unsafe void* DisposeABCWidths(MetaABCWidthsInfo* _this, uint flags)
	{
		// The record is torn down as a wide string, so bit 1 of flags decides whether the
		// memory is freed as well.
		DisposeWideString((std.StdWideString*)_this);
		if ((flags & 1u) != 0u)
		{
			delete(_this);
		}
		return _this;
	}

	/// <summary>
	/// Ends the wide string at the start of the record without freeing the record's memory;
	/// InitABCWidths is its counterpart.
	/// </summary>
	internal static unsafe void ClearABCWidths(MetaABCWidthsInfo* _this)
	{
		DisposeWideString((std.StdWideString*)_this);
	}

	/// <summary>
	/// Constructs an empty wide string at the start of the record, which ClearABCWidths or
	/// DisposeABCWidths must later end.
	/// </summary>
	internal static unsafe MetaABCWidthsInfo* InitABCWidths(MetaABCWidthsInfo* _this)
	{
		CreateWideString((std.StdWideString*)_this);
		return _this;
	}

	internal static unsafe int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm)
	{
		return GetTextMetricsW(hdc, lptm);
	}

	/// <summary>
	/// Returns one UTF-16 unit zero-extended, without combining surrogate pairs.
	/// </summary>
	internal static unsafe uint GetNextWideChar(char* current)
	{
		return *(ushort*)current;
	}

	internal static unsafe void* _CrtInterlockedExchangePointer(void** pp, void* pNew)
	{
		return (void*)(nint)InterlockedExchange((int*)pp, (int)(nint)pNew);
	}

	/// <summary>
	/// Ignores all three arguments and reports success.
	/// </summary>
	internal static unsafe int DllMainStub(HINSTANCE__* hModule, uint dwReason, void* lpvReserved)
	{
		return 1;
	}

	/// <summary>
	/// Returns the previous value at Destination; the swap happens only when that value equals
	/// Comperand.
	/// </summary>
	internal static unsafe void* __InlineInterlockedCompareExchangePointer(void** Destination, void* ExChange, void* Comperand)
	{
		return (void*)(nint)InterlockedCompareExchange((int*)Destination, (int)(nint)ExChange, (int)(nint)Comperand);
	}

	/// <summary>
	/// Plain reads of the offsets the matching setters write; this one reads the line-pen color at
	/// offset 8.
	/// </summary>
	internal static unsafe uint GetLinePenColor(MetaLinePen* _this)
	{
		return *(uint*)((byte*)_this + 8);
	}

	internal static unsafe float GetLinePenThickness(MetaLinePen* _this)
	{
		return *(float*)((byte*)_this + 12);
	}

	internal static unsafe int GetBrushStyle(MetaBrush* _this)
	{
		return *(int*)((byte*)_this + 4);
	}

	internal static unsafe uint GetBrushColor(MetaBrush* _this)
	{
		return *(uint*)((byte*)_this + 8);
	}

	internal static unsafe float GetFontCharHeight(MetaFont* _this)
	{
		return *(float*)((byte*)_this + 80);
	}

	internal static unsafe float GetFontRotation(MetaFont* _this)
	{
		return *(float*)((byte*)_this + 88);
	}

	internal static unsafe uint GetFontColor(MetaFont* _this)
	{
		return *(uint*)((byte*)_this + 92);
	}

	/// <summary>
	/// Picks the fill type from ellipseType: 1 gives fill 1 with the color at offset 184, 2 gives
	/// fill 0 and leaves the pen color alone, and any other value gives fill 2 with the color at
	/// offset 40. The ellipse then goes to the symbol held at offset 4.
	/// </summary>
	internal static unsafe void DrawEllipseSymbol(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, PointF* centerPoint, double major, double minor, double startAngle, double endAngle, int ellipseType)
	{
		byte* processor = (byte*)_this;
		int fillType;
		switch (ellipseType)
		{
		case 1:
			fillType = 1;
			SetSymbolPenColor(_this, *(uint*)(processor + 184));
			break;
		case 2:
			fillType = 0;
			break;
		default:
			fillType = 2;
			SetSymbolPenColor(_this, *(uint*)(processor + 40));
			break;
		}
		float* center = (float*)centerPoint;
		AddSymbolEllipse(*(DwfSymbolToolkit.Symbol**)(processor + 4), center[0], center[1], major, minor, fillType, startAngle, endAngle);
	}

	/// <summary>
	/// Widens each x and y into a new block of 2 × size doubles that the caller frees through
	/// FreeBlock; 3 points need 6 doubles, 48 bytes. Counts whose byte size would not fit in a uint
	/// request uint.MaxValue instead.
	/// </summary>
	internal static unsafe double* CopyVerticesToDouble(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, PointF* vertices, int size)
	{
		uint count = (uint)(size << 1);
		uint bytes = count <= 536870911u ? count << 3 : uint.MaxValue;
		double* result = (double*)AllocateBlock(bytes);
		float* source = (float*)vertices;
		for (int index = 0; index < size; index++)
		{
			result[index * 2] = source[index * 2];
			result[index * 2 + 1] = source[index * 2 + 1];
		}
		return result;
	}

	/// <summary>
	/// Splits the color into its three low bytes, lowest first: 0x00336699 gives 0x99, 0x66 and
	/// 0x33, and the top byte is ignored.
	/// </summary>
	internal static unsafe void SetSymbolPenColor(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, uint color)
	{
		SetSymbolColor(*(DwfSymbolToolkit.Symbol**)((byte*)_this + 4), (byte)color, (byte)(color >> 8), (byte)(color >> 16));
	}

	/// <summary>
	/// Pushes the font's color, face, bold, italic, height and rotation to the symbol at offset 4.
	/// The face comes from GetFontFaceForSymbol as a fresh block and is freed once the symbol has
	/// been given it.
	/// </summary>
	internal static unsafe void ApplyFontToSymbol(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, MetaFont* font)
	{
		byte* processor = (byte*)_this;
		byte* fontData = (byte*)font;
		SetSymbolPenColor(_this, *(uint*)(fontData + 92));
		char* faceName = GetFontFaceForSymbol(_this, font);
		SetSymbolFontName(*(DwfSymbolToolkit.Symbol**)(processor + 4), faceName);
		SetSymbolFontBold(*(DwfSymbolToolkit.Symbol**)(processor + 4), *(int*)(fontData + 72) > 400);
		SetSymbolFontItalic(*(DwfSymbolToolkit.Symbol**)(processor + 4), *(int*)(fontData + 76) == 1);
		SetSymbolFontHeight(*(DwfSymbolToolkit.Symbol**)(processor + 4), *(float*)(fontData + 80));
		SetSymbolFontRotation(*(DwfSymbolToolkit.Symbol**)(processor + 4), *(float*)(fontData + 88));
		FreeBlock(faceName);
	}

	/// <summary>
	/// Returns the font's face as a new CRT block that the caller frees; an empty face is replaced
	/// by the name of the first family InstalledFontCollection lists, converted by
	/// ToNativeFaceName.
	/// </summary>
	internal static unsafe char* GetFontFaceForSymbol(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, MetaFont* font)
	{
		char* faceName = (char*)((byte*)font + 4);
		char* end = faceName;
		while (*end != '\0')
		{
			end++;
		}
		uint length = (uint)(end - faceName);
		if (length == 0u)
		{
			string defaultFace;
			using (System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection())
				defaultFace = fonts.Families[0].Name;
			return ToNativeFaceName(_this, defaultFace);
		}
		uint count = length + 1u;
		uint size = count <= 2147483647u ? count << 1 : uint.MaxValue;
		char* copy = (char*)AllocateBlock(size);
		char* source = faceName;
		char* target = copy;
		char ch;
		do
		{
			ch = *source++;
			*target++ = ch;
		}
		while (ch != '\0');
		return copy;
	}

	/// <summary>
	/// Copies each character of s, including any embedded '\0', into a block of length + 1
	/// characters and writes the terminator explicitly; "abc" takes 8 bytes.
	/// </summary>
	internal static unsafe char* ToNativeFaceName(Autodesk.Gis.DwfToolkit.SymbolGraphicsProcessor* _this, string s)
	{
		char[] chars = s.ToCharArray();
		int length = s.Length;
		int count = length + 1;
		int size = (uint)count <= 2147483647u ? count << 1 : -1;
		char* result = (char*)AllocateBlock((uint)size);
		for (int index = 0; index < length; index++)
		{
			result[index] = chars[index];
		}
		result[length] = '\0';
		return result;
	}

	/// <summary>
	/// These checks compare __native_dllmain_reason or __native_vcclrit_reason with fixed values;
	/// this one is true for any dllmain reason except uint.MaxValue.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttached()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	/// <summary>
	/// True only for a dllmain reason of 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsThreadAttach()
	{
		return __native_dllmain_reason == 1u;
	}

	/// <summary>
	/// True only for a dllmain reason of 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsThreadDetach()
	{
		return __native_dllmain_reason == 0u;
	}

	/// <summary>
	/// True for any vcclrit reason except uint.MaxValue, including the 0 that __crt_dll_terminate
	/// stores.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessShutdown()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	/// <summary>
	/// Returns true when the dllmain reason is uint.MaxValue, when the vcclrit reason is anything
	/// but uint.MaxValue, or when the dllmain reason is neither 1 nor 0. A dllmain reason of 1 with
	/// a vcclrit reason of uint.MaxValue gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsCrtRunning()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Does nothing with cookie and always returns 0.
	/// </summary>
	internal static unsafe int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsRuntimeActive()
	{
		// The runtime is active if the module is initialized while ProcessInitialized is clear, or
		// if the native CRT is running while NativeInitialized is clear and startup is still in its
		// default state.
		return (IsModuleInitialized() && !ProcessInitialized) || (IsNativeCrtRunning() && !NativeInitialized && __native_startup_state == default(__enative_startup_state));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupComplete()
	{
		return StartupComplete;
	}

	/// <summary>
	/// Each Reset method puts one flag or state back to 0 or its default and touches no other
	/// field.
	/// </summary>
	internal static void ResetExitRegistered()
	{
		ExitRegistered = 0;
	}

	internal static void ResetExitGuard()
	{
		ExitGuard = 0;
	}

	internal static void ResetInitialized()
	{
		IsInitialized = false;
	}

	internal static void ResetProgressStateC()
	{
		ProgressStateC = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetProgressStateB()
	{
		ProgressStateB = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetProgressStateD()
	{
		ProgressStateD = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetProgressStateA()
	{
		ProgressStateA = default(CrtImplementationDetails.Progress.State);
	}

	/// <summary>
	/// Stores the message in the handle before the next call, so code reading it through
	/// GetManagedHandleMessage sees this text.
	/// </summary>
	internal static unsafe void ReportAppDomainLoadFailure(CrtImplementationDetails.LanguageSupport* _this)
	{
		SetManagedHandleMessage((ManagedHandle*)_this, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ThrowModuleLoadException();
	}

	/// <summary>
	/// The message is set first so a failure during registration is reported with it;
	/// RegisterForUnload reads it back with GetManagedHandleMessage on error.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* _this)
	{
		SetManagedHandleMessage((ManagedHandle*)_this, "The C++ module failed to load during registration for the unload events.\n");
		RegisterExitHandler(new EventHandler(OnAppDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	internal static unsafe int RunExitCallbacks(void* cookie)
	{
		// The exit callbacks run first; the flags are then cleared, and the native CRT exit runs
		// only if NativeCrtStarted says it was started here.
		_exit_callback();
		ProcessInitialized = false;
		if (NativeCrtStarted)
		{
			_cexit();
			__native_startup_state = default(__enative_startup_state);
			NativeCrtStarted = false;
		}
		NativeInitialized = false;
		return 0;
	}

	/// <summary>
	/// Acts only when ExitRegistered is nonzero and Interlocked.Exchange finds ExitGuard still 0,
	/// so repeated calls do nothing. The acting call lowers DomainCount and calls
	/// _app_exit_callback; when the count reaches 0 it also calls RunProcessExitCallbacks. With two
	/// domains the first unload leaves 1 and the second reaches 0.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnAppDomainUnload(object source, EventArgs arguments)
	{
		if (ExitRegistered != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref DomainCount) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				RunProcessExitCallbacks();
			}
		}
	}

	/// <summary>
	/// Undoes the DomainCount increment made by RegisterForUnload and runs the same exit calls as
	/// OnAppDomainUnload. Any exception from that work is chained onto innerException through
	/// ChainException instead of replacing it.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void HandleRegistrationFailure(CrtImplementationDetails.LanguageSupport* _this, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref DomainCount) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				RunProcessExitCallbacks();
			}
		}
		catch (Exception ex)
		{
			ChainException(innerException, ex);
		}
		catch
		{
			ChainException(innerException, null);
		}
	}

	/// <summary>
	/// The increment and the registered flag sit in the finally of an empty try inside a
	/// constrained region, so both happen together or not at all, and the catch blocks know whether
	/// the count has to be undone. A failure is reported with the message the handle holds at that
	/// point.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void RegisterForUnload(CrtImplementationDetails.LanguageSupport* _this)
	{
		bool registered = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetManagedHandleMessage((ManagedHandle*)_this, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref DomainCount);
				registered = true;
			}
			RegisterModuleUninitializer(_this);
		}
		catch (Exception innerException)
		{
			if (registered)
			{
				HandleRegistrationFailure(_this, innerException);
			}
			ReportError(GetManagedHandleMessage((ManagedHandle*)_this), innerException);
		}
		catch
		{
			if (registered)
			{
				HandleRegistrationFailure(_this, null);
			}
			ReportError(GetManagedHandleMessage((ManagedHandle*)_this), null);
		}
	}

	internal static unsafe CrtImplementationDetails.LanguageSupport* AllocateManagedHandle(CrtImplementationDetails.LanguageSupport* _this)
	{
		InitManagedHandle((ManagedHandle*)_this);
		return _this;
	}

	internal static unsafe void ReleaseManagedHandle(CrtImplementationDetails.LanguageSupport* _this)
	{
		FreeManagedHandle((ManagedHandle*)_this);
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its native form in the first pointer
	/// of the record; SetManagedHandleMessage and GetManagedHandleMessage use the same slot.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe ManagedHandle* InitManagedHandle(ManagedHandle* _this)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)_this = handle.ToPointer();
		return _this;
	}

	/// <summary>
	/// Frees the handle and clears the slot; the record needs a new InitManagedHandle before it can
	/// hold a message again.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeManagedHandle(ManagedHandle* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)_this);
		handle.Free();
		*(void**)_this = null;
	}

	/// <summary>
	/// Changes only the handle's target; the handle itself stays the same.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe ManagedHandle* SetManagedHandleMessage(ManagedHandle* _this, string message)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)_this);
		handle.Target = message;
		return _this;
	}

	/// <summary>
	/// The cast throws InvalidCastException when the target is not a string, and a handle with no
	/// target gives null.
	/// </summary>
	internal static unsafe string GetManagedHandleMessage(ManagedHandle* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)_this);
		return (string)handle.Target;
	}

	/// <summary>
	/// A nonzero result from _atexit_m_appdomain ends the process through abort.
	/// </summary>
	internal static unsafe void _AtModuleExit_m(delegate*<void> function)
	{
		if (_atexit_m_appdomain(function) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// A node keeps the next-node pointer at offset 0 and the facet pointer at offset 4, the layout
	/// AddFacetNode and _Fac_tidy_m also use.
	/// </summary>
	internal static unsafe std._Fac_node* InitFacetNode(std._Fac_node* _this, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
	{
		*(std._Fac_node**)_this = _Nextarg;
		*(std.locale.facet**)((byte*)_this + 4) = _Facptrarg;
		return _this;
	}

	/// <summary>
	/// Takes the facet lock inside a finally so the lock and the locked flag change together, and
	/// the outer finally unlocks only if the lock was actually taken.
	/// </summary>
	internal static unsafe void _Fac_tidy_m()
	{
		bool locked = false;
		int lockId = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				LockFacetMutex(lockId);
				locked = true;
			}
			// The list is unlinked from the head one node at a time, so _Fac_head is always valid
			// even if disposing a node throws partway.
			while (_Fac_head != null)
			{
				std._Fac_node* node = _Fac_head;
				_Fac_head = *(std._Fac_node**)_Fac_head;
				DisposeFacetNode(node, 1u);
			}
		}
		finally
		{
			if (locked)
			{
				UnlockFacetMutex(lockId);
			}
		}
	}

	/// <summary>
	/// Deletes the node's facet through DeleteNodeFacet and then frees the node only when bit 1 of
	/// flags is set.
	/// </summary>
	internal static unsafe void* DisposeFacetNode(std._Fac_node* _this, uint flags)
	{
		DeleteNodeFacet(_this);
		if ((flags & 1u) != 0u)
		{
			delete(_this);
		}
		return _this;
	}

	/// <summary>
	/// Pushes a node for the facet onto the head of the list, passing _Fac_tidy_m to
	/// _AtModuleExit_m whenever the list is empty at the time. Newer nodes sit in front, so the
	/// tidy pass disposes them newest first.
	/// </summary>
	internal static unsafe void AddFacetNode(std.locale.facet* _Facptr)
	{
		if (_Fac_head == null)
		{
			_AtModuleExit_m(&_Fac_tidy_m);
		}
		// Eight bytes hold the two pointers laid out as InitFacetNode describes; the finally frees
		// the block if filling it throws.
		std._Fac_node* node = (std._Fac_node*)AllocateMemory(8u);
		bool constructed = false;
		std._Fac_node* result;
		try
		{
			if (node != null)
			{
				*(std._Fac_node**)node = _Fac_head;
				*(std.locale.facet**)((byte*)node + 4) = _Facptr;
				result = node;
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(node);
			}
		}
		_Fac_head = result;
	}

	/// <summary>
	/// Copies nothing and returns _this.
	/// </summary>
	[SpecialName]
	internal static unsafe std.NativeAssignOperator* AssignCollection(std.NativeAssignOperator* _this, std.NativeAssignOperator* other)
	{
		return _this;
	}

	/// <summary>
	/// Rebuilds the GCHandle from ManagedHandlePointer and returns it boxed, or null when no
	/// pointer is stored.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe ValueType GetManagedStateObject()
	{
		if (ManagedHandlePointer != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(ManagedHandlePointer));
		}
		return null;
	}

	/// <summary>
	/// Clears the stored pointer and then passes value to AllocateStateHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void SetManagedStateObject(object value)
	{
		ManagedHandlePointer = null;
		AllocateStateHandle(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasManagedState()
	{
		return GetStateHandleTarget() != null;
	}

	/// <summary>
	/// The first entry, or any entry while HasManagedState is false, makes a new object, passes it
	/// to AllocateStateHandle and resets the depth; every entry then raises the depth by one. Two
	/// enters followed by two exits move the depth 1, 2, 1, 0, and FreeStateHandle runs at 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void EnterStateLock()
	{
		if (!HasManagedState())
		{
			object state = new object();
			ManagedHandlePointer = null;
			AllocateStateHandle(state);
			LockDepth = 0;
		}
		LockDepth++;
	}

	/// <summary>
	/// Every call must match an earlier EnterStateLock; a depth driven below 0 never returns to 0
	/// here, so FreeStateHandle is not called.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ExitStateLock()
	{
		LockDepth--;
		if (LockDepth == 0)
		{
			FreeStateHandle();
		}
	}

	/// <summary>
	/// Locks the state object with Monitor; MonitorExitState must follow on the same thread, since
	/// Monitor.Exit throws SynchronizationLockException for a thread that does not hold the lock.
	/// </summary>
	[DebuggerStepThrough]
	internal static void MonitorEnterState()
	{
		Monitor.Enter(GetStateHandleTarget());
	}

	[DebuggerStepThrough]
	internal static void MonitorExitState()
	{
		Monitor.Exit(GetStateHandleTarget());
	}

	/// <summary>
	/// Locks only when a state object exists and reports whether it did, so the caller knows
	/// whether an exit is owed.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterStateMonitor()
	{
		bool entered = false;
		if (HasManagedState())
		{
			Monitor.Enter(GetStateHandleTarget());
			entered = true;
		}
		return entered;
	}

	/// <summary>
	/// Unlocks only when a state object exists; the same thread must hold the lock, or Monitor.Exit
	/// throws.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitStateMonitor()
	{
		bool exited = false;
		if (HasManagedState())
		{
			Monitor.Exit(GetStateHandleTarget());
			exited = true;
		}
		return exited;
	}

	/// <summary>
	/// Always raises the lock depth through EnterStateLock, so each call needs a matching
	/// ExitStateLock or ReleaseStateLock.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureStateInitialized()
	{
		EnterStateLock();
		return HasManagedState();
	}

	/// <summary>
	/// Same steps as ExitStateLock.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseStateLock()
	{
		LockDepth--;
		if (LockDepth == 0)
		{
			FreeStateHandle();
		}
	}

	/// <summary>
	/// Allocates a 128-byte list with Marshal.AllocHGlobal, which throws OutOfMemoryException
	/// instead of returning null, stores its encoded start in both begin and end pointers, records
	/// a size of 32 and returns 1; without state it returns 0. The block comes from AllocHGlobal,
	/// so Marshal.FreeHGlobal is its matching release.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		if (EnsureStateInitialized())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (delegate*<void>*)_encode_pointer(block.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// The same set-up for the application-domain list, but it returns 1 even when no state is
	/// available.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		if (EnsureStateInitialized())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// The handle of the module that contains the ThisModule type, which ResolveMethodPointer uses
	/// to resolve tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer's value as a method token, resolves it in this module and returns the
	/// native entry point of the resolved method.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle module = GetThisModuleHandle();
		RuntimeMethodHandle handle = module.ResolveMethodHandle((int)(nint)(void*)methodToken);
		IntPtr pointer = handle.GetFunctionPointer();
		return (delegate*<void*>)pointer.ToPointer();
	}
}
