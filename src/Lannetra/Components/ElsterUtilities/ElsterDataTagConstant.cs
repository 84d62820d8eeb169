/*
 * Holds element names that must match the XML exactly, including case, for lookups by name to find
 * them.
 */
namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>Element names of the ELSTER data (Nutzdaten) the prints read.</summary>
	public static class ElsterDataTagConstant
	{
		public const string NutzdatenTag = "Nutzdaten";
		public const string AnmeldungssteuernTag = "Anmeldungssteuern";
		public const string DataLieferantTag = "DatenLieferant";
		public const string NameTag = "Name";
		public const string BesteuerungsgrundlagenTag = "Besteuerungsgrundlagen";
		public const string ArbeitgeberTag = "Arbeitgeber";
		public const string ArbGNameTag = "ArbGName";
		public const string Lohnsteuerbescheinigung = "Lohnsteuerbescheinigung";
	}
}
