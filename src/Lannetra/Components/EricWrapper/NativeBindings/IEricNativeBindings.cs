/*
 * The ERiC calls behind an interface that can be disposed. Most of them return an EricFehlerCode
 * and give text results back as out strings, while the last four work on native return buffers by
 * handle. EricGetHandleToCertificate yields a certificate handle, which
 * EricVerschluesselungsParameter.ZertifikatHandle and EricGetPinStatus take and
 * EricCloseHandleToCertificate gives back.
 */
using System;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// The ERiC functions as EricNativeBindings binds them.
	/// </summary>
	public interface IEricNativeBindings : IDisposable
	{
		EricFehlerCode EricInitialisiere(string pluginPfad, string logPfad);
		EricFehlerCode EricBeende();
		/// <summary>
		/// The data buffer goes in with its data type version, the processing flags and the print,
		/// crypto and transfer parameters; the result XML and the server's answer come back as
		/// strings.
		/// </summary>
		EricFehlerCode EricBearbeiteVorgang(string datenpuffer, string datenartVersion, EricBearbeitung bearbeitung, EricDruckParameter druckParameter, EricVerschluesselungsParameter cryptoParameter, EricTransferParameter transferHandle, out string rueckgabeXml, out string serverantwortXml);
		/// <summary>
		/// Decoding takes the same handle-and-PIN parameter as the crypto argument of
		/// EricBearbeiteVorgang.
		/// </summary>
		EricFehlerCode EricDekodiereDaten(EricVerschluesselungsParameter verschluesselungsParameter, string eingabe, out string decodedXml);
		EricFehlerCode EricEinstellungAlleZuruecksetzen();
		EricFehlerCode EricEinstellungLesen(string name, out string wert);
		EricFehlerCode EricEinstellungSetzen(string name, string wert);
		EricFehlerCode EricEinstellungZuruecksetzen(string name);
		EricFehlerCode EricEntladePlugins();
		EricFehlerCode EricFormatStNr(string eingabeSteuernummer, out string formattedSteuerNr);
		EricFehlerCode EricPruefeSteuernummer(string steuernummer);
		EricFehlerCode EricPruefeZertifikatPin(string pathToKeystore, string pin, uint keyType);
		EricFehlerCode EricPruefeIdentifikationsMerkmal(string steuerId);
		/// <summary>
		/// Turns a code returned by any other method into readable text, and reports a code of its
		/// own.
		/// </summary>
		EricFehlerCode EricHoleFehlerText(EricFehlerCode fehlerCode, out string klartextFehler);
		EricFehlerCode EricHoleZertifikatFingerabdruck(EricVerschluesselungsParameter cryptoParameter, out string fingerabdruck, out string signatur);
		EricFehlerCode EricHoleZertifikatEigenschaften(EricVerschluesselungsParameter cryptoParameter, out string zertifikatEigenschaften);
		EricFehlerCode EricPruefeBic(string bic);
		EricFehlerCode EricPruefeIban(string iban);
		EricFehlerCode EricSystemCheck();
		EricFehlerCode EricPruefeBuFaNummer(string steuernummer);
		EricFehlerCode EricCloseHandleToCertificate(IntPtr ericZertifikatHandle);
		/// <summary>
		/// The keystore path is the last parameter, after the handle and PIN-support outputs.
		/// </summary>
		EricFehlerCode EricGetHandleToCertificate(out IntPtr ericZertifikatHandle, out uint infoPinSupport, string pathToKeystore);
		EricFehlerCode EricCreateKey(string pin, string pfad, EricZertifikatsParameter zertifikatInfo);
		EricFehlerCode EricGetPublicKey(EricVerschluesselungsParameter cryptoParameter, out string certificate);
		/// <summary>
		/// Takes the raw handle rather than the parameter struct; the keyType argument matches the
		/// one EricPruefeZertifikatPin takes.
		/// </summary>
		EricFehlerCode EricGetPinStatus(IntPtr ericCertificateHandle, out uint pinStatus, uint keyType);
		EricFehlerCode EricChangePassword(string psePath, string oldPin, string newPin);
		EricFehlerCode EricKonvertiereZertifikat(string pin, string pse);
		EricFehlerCode EricCheckXml(string xml, string datenartVersion, out string errorMessage);
		EricFehlerCode EricGetAuswahlListen(string datenartVersion, string feldkennung, out string listenInfoXml);
		EricFehlerCode EricHoleFinanzaemter(string finanzamtLandNummer, out string finanzamtListeXml);
		EricFehlerCode EricHoleFinanzamtLandNummern(out string finanzamtLandListeXml);
		EricFehlerCode EricHoleTestFinanzaemter(out string testFinanzamtListeXml);
		EricFehlerCode EricHoleFinanzamtsdaten(string bufaNr, out string testFinanzamtDatenXml);
		EricFehlerCode EricCreateTh(string xml, string verfahren, string datenart, string vorgang, string testmerker, string herstellerid, string datenLieferant, string versionClient, string publicKey, out string xmlRueckgabe);
		/// <summary>
		/// Splits a server answer XML into the transfer ticket, the transfer header's code and
		/// message, and the data headers' codes and messages joined in one string.
		/// </summary>
		EricFehlerCode EricGetErrorMessagesFromXmlAnswer(string xml, out string transferTicket, out string returnCodeTransferHeader, out string errorMessageTransferHeader, out string returnCodesAndErrorMessagesNutzdatenHeader);
		EricFehlerCode EricMakeElsterStnr(string steuernrBescheid, string landesnr, string bundesfinanzamtsnr, out string elsterSteuernr);
		EricFehlerCode EricVersion(out string versionInfoXml);
		/// <summary>
		/// Each Register method has an Unregister counterpart below, which takes only the callback
		/// and not the data object.
		/// </summary>
		EricFehlerCode EricRegisterGlobalenFortschrittCallback(EricProgressCallback callback, object data);
		EricFehlerCode EricRegisterFortschrittCallback(EricProgressCallback callback, object data);
		EricFehlerCode EricRegisterLogCallback(EricLogCallback callback, bool writeEricLogFile, object data);
		void EricUnregisterGlobalenFortschrittCallback(EricProgressCallback callback);
		void EricUnregisterFortschrittCallback(EricProgressCallback callback);
		void EricUnregisterLogCallback(EricLogCallback callback);
		/// <summary>
		/// Create, content, length and release act on one buffer handle, and the release returns a
		/// status code; EricVersionFunc also takes such a handle.
		/// </summary>
		IntPtr EricRueckgabepufferErzeugen();
		IntPtr EricRueckgabepufferInhalt(IntPtr ericRueckgabepufferHandle);
		int EricRueckgabepufferLaenge(IntPtr ericRueckgabepufferHandle);
		EricFehlerCode EricRueckgabepufferFreigeben(IntPtr ericRueckgabepufferHandle);
	}
}
