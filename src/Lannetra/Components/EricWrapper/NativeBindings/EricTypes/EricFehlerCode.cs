/*
 * Names the integer result codes of the native functions so callers can compare against members
 * rather than raw numbers. An unlisted value still casts to this type unchanged.
 */
namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// Result codes of the ERiC functions; 0 is success.
	/// </summary>
	public enum EricFehlerCode
	{
		/// <summary>
		/// Only zero counts as success. Callers treat any other value as not successful.
		/// </summary>
		Successful = 0,
		Unbekannt = 610001001,
		PruefFehler = 610001002,
		Hinweise = 610001003,
		NichtInitialisiert = 610001004,
		NullParameter = 610001013,
		UngueltigerParameter = 610001014,
		KeineDatenVorhanden = 610001008,
		FehlertextNichtVorhanden = 610001007,
		DateiFehler = 610001020,
		PufferUngueltig = 610001030,
		SteuernummerUngueltig = 610001034,
		IdentifikationsmerkmalUngueltig = 610001035,
		BufaNummerUnbekannt = 610001038,
		LandNummerUnbekannt = 610001039,
		IbanUngueltig = 610001040,
		BicUngueltig = 610001041,
		DatenartVersionUnbekannt = 610001050,
		XmlSchemaFehler = 610301200,
		XmlNichtWohlgeformt = 610301201,
		TransferHeaderFehler = 610201101,
	}
}
