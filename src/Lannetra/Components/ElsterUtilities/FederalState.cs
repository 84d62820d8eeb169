namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// The federal states in the numbering of the ELSTER data (BundesLand 0-15).
	/// </summary>
	public enum FederalState
	{
		BadenWuerttemberg = 0,
		Bayern = 1,
		Berlin = 2,
		Brandenburg = 3,
		Bremen = 4,
		Hamburg = 5,
		Hessen = 6,
		Niedersachsen = 7,
		MecklenburgVorpommern = 8,
		NordrheinWestfalen = 9,
		RheinlandPfalz = 10,
		Saarland = 11,
		Sachsen = 12,
		SachsenAnhalt = 13,
		SchleswigHolstein = 14,
		Thueringen = 15
	}
}
