namespace Lannetra.Common.WebHelp
{
	/// <summary>
	/// Configuration of the help framework for the whole process.
	/// </summary>
	public static class StaticConfiguration
	{
		public static IProductInfoProvider ProductInfoProvider { get; set; }
	}
}
