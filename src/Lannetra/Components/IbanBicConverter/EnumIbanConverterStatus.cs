namespace Lannetra.Components.IbanBicConverter
{
	/// <summary>
	/// Result of checking an IBAN.
	/// </summary>
	public enum EnumIbanConverterStatus
	{
		/// <summary>Nicht geprüft.</summary>
		nicht_geprüft,
		/// <summary>Deutsche IBAN, Prüfziffer richtig, Bank im BLZ-Bestand gefunden.</summary>
		erfolgreich_geprüft_mit_Bank,
		/// <summary>Ausländische IBAN, Prüfziffer richtig; die Bank wird nicht geprüft.</summary>
		erfolgreich_geprueft_ohne_Bank,
		/// <summary>Deutsche IBAN mit richtiger Prüfziffer, die aber keine Bankleitzahl und Kontonummer enthält.</summary>
		IBAN_ungültig,
		/// <summary>Deutsche IBAN, Prüfziffer richtig, die Bankleitzahl ist unbekannt.</summary>
		IBAN_keine_Bank_gefunden,
		/// <summary>Die Zeichen oder die Länge passen zu keiner IBAN.</summary>
		IBAN_Format_falsch,
		/// <summary>Die Prüfziffer passt nicht.</summary>
		IBAN_Prüfziffer_falsch
	}
}
