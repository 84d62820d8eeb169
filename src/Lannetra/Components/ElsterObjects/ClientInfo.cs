/*
 * A plain settable data holder that implements IClientInfo. Beyond the interface it carries the
 * tax ident number, house number and suffix, recipient and assessment period, which are not
 * visible through IClientInfo.
 */
using System;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// The company (Mandant) that a tax case is filed for, as an external application hands it in.
	/// </summary>
	public class ClientInfo : IClientInfo
	{
		public int Bundesland { get; set; }
		public string SteuerNr { get; set; }
		public string SteuerIdentNr { get; set; }
		public int FirmaId { get; set; }
		public Guid FirmaGuid { get; set; }
		public string Firma1 { get; set; }
		public string Firma2 { get; set; }
		public string Strasse { get; set; }
		public string Hausnr { get; set; }
		public string HausnrZusatz { get; set; }
		public string Plz { get; set; }
		public string Ort { get; set; }
		public string Telefon { get; set; }
		public string Email { get; set; }
		public string Web { get; set; }
		public string Empfaenger { get; set; }
		public string DatenLieferant { get; set; }
		public string DateAbrech { get; set; }
		public string UserIdAuthor { get; set; }
		/// <summary>
		/// Both dates are DateTime.MinValue until they are set.
		/// </summary>
		public DateTime WirtschaftsjahrVon { get; set; }
		public DateTime WirtschaftsjahrBis { get; set; }
		/// <summary>
		/// These references are not created here, so they stay null until the host sets them.
		/// </summary>
		public IProviderInfo Provider { get; set; }
		public IProductInfo ProductInfo { get; set; }
		public ITaxCaseExtendedInfo TaxCaseExtendedInfo { get; set; }
		public VeranlagungsZeitraum VeranlagungsZeitraum { get; set; }
	}
}
