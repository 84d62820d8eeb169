using System;

namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The company (Mandant) that a tax case is filed for, as the host hands it in.
	/// </summary>
	public interface IClientInfo
	{
		int Bundesland { get; set; }
		string SteuerNr { get; set; }
		int FirmaId { get; set; }
		Guid FirmaGuid { get; set; }
		string Firma1 { get; set; }
		string Firma2 { get; set; }
		string Strasse { get; set; }
		string Plz { get; set; }
		string Ort { get; set; }
		string Telefon { get; set; }
		string Email { get; set; }
		string Web { get; set; }
		string DatenLieferant { get; set; }
		string DateAbrech { get; set; }
		string UserIdAuthor { get; set; }
		DateTime WirtschaftsjahrVon { get; set; }
		DateTime WirtschaftsjahrBis { get; set; }
		IProviderInfo Provider { get; set; }
		IProductInfo ProductInfo { get; set; }
		ITaxCaseExtendedInfo TaxCaseExtendedInfo { get; set; }
	}
}
