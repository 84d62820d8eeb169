namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The data supplier (Datenlieferant) that a tax case names.
	/// </summary>
	public interface IElsterDataSupplier
	{
		string Name { get; set; }
		string Strasse { get; set; }
		string Plz { get; set; }
		string Ort { get; set; }
		string Telefon { get; set; }
		string Email { get; set; }
	}
}
