namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>
	/// A document handed to the document dialog ready-made: the tax data XML and its PDF (a file path or the
	/// PDF's bytes in Base64), with the save path and name the user is offered.
	/// </summary>
	public class PreviewObject
	{
		public string Data { get; set; }
		public string Pdf { get; set; }
		public string Taxtype { get; set; }
		public TaxViewType ViewType { get; set; }
		public string DisplayName { get; set; }
		public string SavePath { get; set; }
		public string SaveName { get; set; }

		/// <summary>A preview of tax data without a PDF of its own.</summary>
		public static PreviewObject Create(string data)
		{
			return new PreviewObject { Data = data, ViewType = TaxViewType.Default };
		}
	}
}
