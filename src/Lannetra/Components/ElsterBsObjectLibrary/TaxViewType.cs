namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>How a document of the document view is shown.</summary>
	public enum TaxViewType
	{
		Default,
		Pdf,
		Nt,
		Xhtml,
		Protocols,
		Error
	}
}
