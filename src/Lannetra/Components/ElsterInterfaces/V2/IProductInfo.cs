namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The host product that stores or sends a tax case.
	/// </summary>
	public interface IProductInfo
	{
		string AppId { get; set; }
		string DataPath { get; set; }
		string PgmId { get; set; }
		string AppTitle { get; set; }
	}
}
