using System;
using System.Runtime.InteropServices;
using Autodesk.Gis.DwfToolkit;

/// <summary>
/// The members that Module1's bodies call and that its own file leaves out, in their smallest
/// working form.
/// </summary>
internal partial class Module1
{
	// The module's start and stop state. A reason of uint.MaxValue means none is recorded.
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	internal static bool ProcessInitialized;
	internal static bool StartupComplete;
	internal static bool NativeInitialized;
	internal static bool NativeCrtStarted;
	// The number of app domains that registered for unload.
	internal static int DomainCount;
	// The head of the facet list that _Fac_tidy_m frees.
	internal static unsafe std._Fac_node* _Fac_head;
	// The process-wide exit table, encoded as the app-domain one is: begin, end and capacity.
	internal static unsafe delegate*<void>* __onexitbegin_m;
	internal static unsafe delegate*<void>* __onexitend_m;
	internal static uint __exit_list_size;

	internal static unsafe string ToManagedString(char* value)
	{
		return value == null ? null : new string(value);
	}

	// The managed state object, held through a GCHandle whose pointer is ManagedHandlePointer.

	internal static unsafe void AllocateStateHandle(object value)
	{
		ManagedHandlePointer = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static unsafe object GetStateHandleTarget()
	{
		return ManagedHandlePointer == null ? null : GCHandle.FromIntPtr(new IntPtr(ManagedHandlePointer)).Target;
	}

	internal static unsafe void FreeStateHandle()
	{
		if (ManagedHandlePointer != null)
		{
			GCHandle.FromIntPtr(new IntPtr(ManagedHandlePointer)).Free();
			ManagedHandlePointer = null;
		}
	}

	// Start, unload and exit.

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsModuleInitialized()
	{
		return IsInitialized;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeCrtRunning()
	{
		return IsCrtRunning();
	}

	internal static void ThrowModuleLoadException()
	{
		throw new InvalidOperationException("The C++ module failed to load.");
	}

	internal static unsafe void RegisterModuleUninitializer(CrtImplementationDetails.LanguageSupport* _this)
	{
		RegisterUnloadEvents(_this);
		ExitRegistered = 1;
	}

	internal static unsafe void RunProcessExitCallbacks()
	{
		RunExitCallbacks(null);
	}

	internal static unsafe void _app_exit_callback()
	{
		RunExitTable(__onexitbegin_app_domain, __onexitend_app_domain);
	}

	internal static unsafe void _exit_callback()
	{
		RunExitTable(__onexitbegin_m, __onexitend_m);
	}

	/// <summary>
	/// Calls the functions of an encoded exit table, the last registered first.
	/// </summary>
	static unsafe void RunExitTable(delegate*<void>* encodedBegin, delegate*<void>* encodedEnd)
	{
		if (encodedBegin == null)
		{
			return;
		}
		delegate*<void>* begin = (delegate*<void>*)_decode_pointer(encodedBegin);
		delegate*<void>* end = (delegate*<void>*)_decode_pointer(encodedEnd);
		while (--end >= begin)
		{
			delegate*<void> function = (delegate*<void>)_decode_pointer(*end);
			if (function != null)
			{
				*end = (delegate*<void>)_encoded_null();
				function();
			}
		}
	}

	/// <summary>
	/// Appends a function to the app-domain exit table, doubling it when full; 0 on success.
	/// </summary>
	internal static unsafe int _atexit_m_appdomain(delegate*<void> function)
	{
		delegate*<void>* begin = (delegate*<void>*)_decode_pointer(__onexitbegin_app_domain);
		delegate*<void>* end = (delegate*<void>*)_decode_pointer(__onexitend_app_domain);
		uint used = (uint)(end - begin);
		if (used == __exit_list_size_app_domain)
		{
			delegate*<void>* grown = (delegate*<void>*)realloc(begin, (uint)sizeof(delegate*<void>) * used * 2u);
			if (grown == null)
			{
				return -1;
			}
			begin = grown;
			end = grown + used;
			__exit_list_size_app_domain = used * 2u;
		}
		*end++ = (delegate*<void>)_encode_pointer(function);
		__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(begin);
		__onexitend_app_domain = (delegate*<void>*)_encode_pointer(end);
		return 0;
	}

	// The facet list.

	internal static unsafe void DeleteNodeFacet(std._Fac_node* _this)
	{
		delete(*(void**)((byte*)_this + 4));
	}

	// The metafile reader, which draws through the symbol graphics processor it starts with.

	internal static unsafe void ResetLinePen(MetaLinePen* _this)
	{
		byte* pen = (byte*)_this;
		*(int*)(pen + 4) = 0;
		*(uint*)(pen + 8) = 0u;
		*(float*)(pen + 12) = 0f;
		*(int*)(pen + 16) = 0;
	}

	/// <summary>
	/// Grows the point buffer (capacity at offset 0, count at 4, data at 8) to n points and
	/// returns its data.
	/// </summary>
	internal static unsafe PointF* ResizePointBuffer(PointBuffer* _this, int n)
	{
		byte* buffer = (byte*)_this;
		if (*(int*)buffer < n)
		{
			*(PointF**)(buffer + 8) = (PointF*)realloc(*(PointF**)(buffer + 8), (uint)(n * sizeof(PointF)));
			*(int*)buffer = n;
		}
		*(int*)(buffer + 4) = n;
		return *(PointF**)(buffer + 8);
	}

	internal static unsafe void ConvertVertices(EmfReader* _this, HDC__* hEnumDC, _POINTL* vertices, uint nVertices, PointF* points)
	{
		int* source = (int*)vertices;
		float* target = (float*)points;
		for (uint index = 0; index < nVertices * 2u; index++)
		{
			target[index] = source[index];
		}
	}

	internal static unsafe void ConvertVertices(EmfReader* _this, HDC__* hEnumDC, tagPOINTS* vertices, uint nVertices, PointF* points)
	{
		short* source = (short*)vertices;
		float* target = (float*)points;
		for (uint index = 0; index < nVertices * 2u; index++)
		{
			target[index] = source[index];
		}
	}

	internal static unsafe void OutputPolyline(EmfReader* _this, HDC__* hEnumDC, PointF* points, int nPoints)
	{
		SymbolGraphicsProcessor* processor = (SymbolGraphicsProcessor*)_this;
		SetSymbolPenColor(processor, *(uint*)((byte*)_this + 40));
		double* vertices = CopyVerticesToDouble(processor, points, nPoints);
		AddSymbolPolyline(*(DwfSymbolToolkit.Symbol**)((byte*)_this + 4), vertices, nPoints, 0);
		FreeBlock(vertices);
	}

	// TrueType font records: 3256 bytes, read as InitTrueTypeFont, FillFontMetrics and the
	// ScaleFont helpers read them, with the ABC widths of up to 256 characters from offset 184.

	const int FontDesignHeight = 2048;

	/// <summary>
	/// Builds the record of a face, weight and italic through GDI, or null where GDI has no such
	/// font.
	/// </summary>
	internal static unsafe MetaTrueTypeFont* CreateTrueTypeFont(char* faceName, int weight, int italic)
	{
		// LOGFONTW: height, width, escapement, orientation, weight, then italic at 20 and the
		// face name at 28, 32 characters.
		byte* logFont = stackalloc byte[92];
		for (int offset = 0; offset < 92; offset++)
		{
			logFont[offset] = 0;
		}
		*(int*)logFont = -FontDesignHeight;
		*(int*)(logFont + 16) = weight;
		logFont[20] = (byte)(italic != 0 ? 1 : 0);
		wcsncpy((char*)(logFont + 28), faceName, 31u);
		HFONT__* hFont = CreateFontIndirectW((tagLOGFONTW*)logFont);
		if (hFont == null)
		{
			return null;
		}
		HDC__* hdc = GetDC(null);
		void* previous = SelectObject(hdc, hFont);
		// TEXTMETRICW: ascent 4, descent 8, internal leading 12, external leading 16, average
		// width 20, maximum width 24, first and last character 44 and 46, character set 56.
		byte* textMetric = stackalloc byte[60];
		MetaTrueTypeFont* result = null;
		if (GetTextMetricsW(hdc, (tagTEXTMETRICW*)textMetric) != 0)
		{
			result = InitTrueTypeFont((MetaTrueTypeFont*)AllocateMemory(3256u));
			byte* font = (byte*)result;
			wcsncpy((char*)font, faceName, 33u);
			wcsncpy((char*)(font + 112), faceName, 33u);
			*(int*)(font + 68) = weight;
			*(int*)(font + 72) = italic;
			*(int*)(font + 76) = FontDesignHeight;
			font[80] = textMetric[56];
			for (int index = 0; index < 6; index++)
			{
				*(int*)(font + 84 + index * 4) = *(int*)(textMetric + 4 + index * 4);
			}
			ushort first = *(ushort*)(textMetric + 44);
			*(ushort*)(font + 108) = first;
			*(ushort*)(font + 110) = (ushort)Math.Min((int)*(ushort*)(textMetric + 46), first + 255);
			GetCharABCWidthsW(hdc, first, *(ushort*)(font + 110), (_ABC*)(font + 184));
		}
		SelectObject(hdc, previous);
		ReleaseDC(null, hdc);
		DeleteObject(hFont);
		return result;
	}

	/// <summary>
	/// The A, B and C widths of a letter at a character height; zero for a letter the record
	/// does not hold.
	/// </summary>
	internal static unsafe void GetTrueTypeCharABCWidths(MetaTrueTypeFont* ttFont, uint letter, float charHeight, float* A, float* B, float* C)
	{
		byte* font = (byte*)ttFont;
		uint first = *(ushort*)(font + 108);
		if (letter < first || letter > *(ushort*)(font + 110))
		{
			*A = *B = *C = 0f;
			return;
		}
		int* widths = (int*)(font + 184) + (letter - first) * 3;
		float scale = charHeight / *(int*)(font + 76);
		*A = widths[0] * scale;
		*B = (uint)widths[1] * scale;
		*C = widths[2] * scale;
	}

	internal static unsafe float GetTrueTypeTextWidth(MetaTrueTypeFont* ttFont, char* textStr, float charHeight)
	{
		float width = 0f;
		float a, b, c;
		for (char* letter = textStr; *letter != '\0'; letter++)
		{
			GetTrueTypeCharABCWidths(ttFont, *letter, charHeight, &a, &b, &c);
			width += a + b + c;
		}
		return width;
	}
}

internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}
