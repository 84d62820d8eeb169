namespace Tallatix.Common.ContextHelpInterface
{
	/// <summary>
	/// Names of the generic data-compare application values ("datacompare.X"); none are defined in this product.
	/// </summary>
	public enum DataCompareNameGeneric
	{
	}
}
