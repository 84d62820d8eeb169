namespace Lannetra.Common.UI.BankingInfo.Properties
{
	/// <summary>
	/// Texts of the bank account control.
	/// </summary>
	internal static class Resources
	{
		internal static string WarningBLZ
		{
			get { return "Die IBAN kann nur für deutsche Bankverbindungen aus Bankleitzahl und Kontonummer berechnet werden."; }
		}
	}
}
