namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The kind of a send case; the page receives the LSTB kinds as numbers.
	/// </summary>
	public enum SendCaseType
	{
		UmsatzsteuerAnmeldung,
		LohnsteuerAnmeldung,
		LohnsteuerbescheinigungJahr,
		LohnsteuerbescheinigungMonat,
		Dauerfristverlängerung,
		ZusammenfassendeMeldung,
		EBilanz,
		EuerFinanzamt,
		ELStAMAnmeldung,
		ELStAMAbmeldung,
		ELStAMUmmeldung,
		ELStAMAbrufCustom,
		ELStAMAbrufSamePeriod,
		Umsatzsteuererklärung,
		LstbCheckCertificateForward,
		LstbSuppliedContinue,
		ElstamAendListAbh,
		ElstamAendListAbhBestaetDift,
		ElstamAendListAbhFortsVarVBest,
		ElstamDifferenz,
		ElstamFortsVar,
		ElsterdatenAbfordern,
		ElsterdatenBestätigen
	}
}
