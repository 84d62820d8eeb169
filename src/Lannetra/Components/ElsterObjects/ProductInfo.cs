using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// The product that hands in a tax case.
	/// </summary>
	public class ProductInfo : IProductInfo
	{
		public string AppId { get; set; }
		public string DataPath { get; set; }
		public string PgmId { get; set; }
		public string Version { get; set; }
		public string AppTitle { get; set; }
		public string UserIdAuthor { get; set; }
		public string HerstellerId { get; set; }
		public string MaterialNumber { get; set; }
	}
}
