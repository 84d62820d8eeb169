namespace Lannetra.Common.WebHelp
{
	/// <summary>
	/// The product data a help call needs: the material number and the smart-link parameters.
	/// </summary>
	public interface IProductInfoProvider
	{
		string GetMatNoForHelpCall();

		string GetSmartLinkText();
	}
}
