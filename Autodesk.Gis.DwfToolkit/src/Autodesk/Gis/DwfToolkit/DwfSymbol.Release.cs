namespace Autodesk.Gis.DwfToolkit
{
	public partial class DwfSymbol
	{
		/// <summary>
		/// Lets go of the native symbol. A wrapper does not know whether a library holds its
		/// symbol (GetSymbol and GetSymbols hand out the library's own), so the symbol is left
		/// to its holder.
		/// </summary>
		private unsafe void ReleaseInner()
		{
			m_pInner = null;
		}
	}

	public partial class DwfSymbolLibrary
	{
		/// <summary>
		/// Closes the native library, as Close does.
		/// </summary>
		private void ReleaseInner()
		{
			Close();
		}
	}
}
