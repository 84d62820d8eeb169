namespace Tallatix.Common.ContextHelpInterface
{
	/// <summary>
	/// Names of the update-guarantee data-compare application values ("datacompare.UpdateGuarantee.X"); none are defined in this product.
	/// </summary>
	public enum DataCompareName
	{
	}
}
