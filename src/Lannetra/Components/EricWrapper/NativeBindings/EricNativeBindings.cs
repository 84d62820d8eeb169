/*
 * Exposes the native ERiC library's functions as managed methods by naming each export as a string
 * and invoking it through the inherited Call helpers with a boxed argument array. Most methods
 * follow one path. Strings that need UTF-8 are copied into EricUtf8String wrappers. Outputs are
 * EricUTF8Buffer objects created against this instance, whose handles go into the call. After the
 * call, each buffer's Inhalt is copied to an out string and the buffer is disposed. Native int
 * results become EricFehlerCode through ToEricFehlerCode, unless the helper already returns that
 * type, and callbacks pass through Register before their handle reaches native code.
 */
using System;
using System.Linq;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.EricWrapper.Common;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
    /// <summary>
    /// Each public method invokes exactly one export, named by a constant below. The instance
    /// itself is handed to every EricUTF8Buffer it creates, so each buffer is tied to this loaded
    /// library.
    /// </summary>
    public sealed class EricNativeBindings : NativeLibrary, IEricNativeBindings
    {
        /// <summary>
        /// Fixed file name passed to the NativeLibrary base together with the directory the caller
        /// supplies.
        /// </summary>
        const string EricLibraryName = "ericapi.dll";

        /// <summary>
        /// These strings are the names Call uses to find the exports, so each must match the symbol
        /// exactly as the library exports it. Several differ in casing from their constant names,
        /// such as EricPruefeBIC, EricCheckXML and EricGetErrormessagesFromXMLAnswer.
        /// </summary>
        const string EricInitialisiereName = "EricInitialisiere";
        const string EricBeendeName = "EricBeende";
        const string EricBearbeiteVorgangName = "EricBearbeiteVorgang";
        const string EricEinstellungAlleZuruecksetzenName = "EricEinstellungAlleZuruecksetzen";
        const string EricEinstellungLesenName = "EricEinstellungLesen";
        const string EricEinstellungSetzenName = "EricEinstellungSetzen";
        const string EricEinstellungZuruecksetzenName = "EricEinstellungZuruecksetzen";
        const string EricEntladePluginsName = "EricEntladePlugins";

        const string EricFormatStNrName = "EricFormatStNr";
        const string EricPruefeSteuernummerName = "EricPruefeSteuernummer";
        const string EricPruefeZertifikatPinName = "EricPruefeZertifikatPin";

        const string EricRueckgabepufferErzeugenName = "EricRueckgabepufferErzeugen";
        const string EricRueckgabepufferInhaltName = "EricRueckgabepufferInhalt";
        const string EricRueckgabepufferLaengeName = "EricRueckgabepufferLaenge";
        const string EricRueckgabepufferFreigebenName = "EricRueckgabepufferFreigeben";
        const string EricPruefeIdentifikationsMerkmalName = "EricPruefeIdentifikationsMerkmal";

        const string EricHoleFehlerTextName = "EricHoleFehlerText";

        const string EricHoleZertifikatFingerabdruckName = "EricHoleZertifikatFingerabdruck";
        const string EricHoleZertifikatEigenschaftenName = "EricHoleZertifikatEigenschaften";

        const string EricPruefeBicName = "EricPruefeBIC";

        const string EricPruefeIbanName = "EricPruefeIBAN";
        const string EricSystemCheckName = "EricSystemCheck";

        const string EricPruefeBuFaNummerName = "EricPruefeBuFaNummer";

        const string EricCloseHandleToCertificateName = "EricCloseHandleToCertificate";
        const string EricGetHandleToCertificateName = "EricGetHandleToCertificate";
        const string EricCreateKeyName = "EricCreateKey";
        const string EricGetPublicKeyName = "EricGetPublicKey";
        const string EricGetPinStatusName = "EricGetPinStatus";
        const string EricChangePasswordName = "EricChangePassword";
        const string EricKonvertiereZertifikatName = "EricKonvertiereZertifikat";

        const string EricCheckXmlName = "EricCheckXML";

        const string EricDekodiereDatenName = "EricDekodiereDaten";

        const string EricGetAuswahlListenName = "EricGetAuswahlListen";

        const string EricHoleFinanzaemterName = "EricHoleFinanzaemter";
        const string EricHoleFinanzamtLandNummernName = "EricHoleFinanzamtLandNummern";
        const string EricHoleTestfinanzaemterName = "EricHoleTestfinanzaemter";
        const string EricHoleFinanzamtsdatenName = "EricHoleFinanzamtsdaten";

        const string EricCreateThName = "EricCreateTH";
        const string EricGetErrormessagesFromXmlAnswerName = "EricGetErrormessagesFromXMLAnswer";
        const string EricMakeElsterStnrName = "EricMakeElsterStnr";
        const string EricVersionName = "EricVersion";

        /// <summary>
        /// The three registration exports serve both directions: the Register methods pass a
        /// callback handle, and the Unregister methods call the same exports again with null
        /// entries.
        /// </summary>
        const string EricRegistriereGlobalenFortschrittCallbackName = "EricRegistriereGlobalenFortschrittCallback";
        const string EricRegistriereFortschrittCallbackName = "EricRegistriereFortschrittCallback";
        const string EricRegistriereLogCallbackName = "EricRegistriereLogCallback";

        /// <summary>
        /// libraryPath is forwarded unchanged with the fixed file name; each method supplies its
        /// export name only when it calls Call.
        /// </summary>
        public EricNativeBindings(string libraryPath) : base(libraryPath, EricLibraryName)
        {
        }

        /// <summary>
        /// Both paths are passed as plain managed strings without EricUtf8String, so how they are
        /// encoded is left to the EricInitialisiere delegate type.
        /// </summary>
        public EricFehlerCode EricInitialisiere(string pluginPfad, string logPfad)
        {
            var callParameters = new object[] { pluginPfad, logPfad };
            var result = Call<int, EricInitialisiere>(EricInitialisiereName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Same argument-free pattern as EricEinstellungAlleZuruecksetzen, EricEntladePlugins and
        /// EricSystemCheck: only the result code comes back.
        /// </summary>
        public EricFehlerCode EricBeende()
        {
            var result = Call<int, EricBeende>(EricBeendeName);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Sends a data set to the native processing call and returns two texts through two
        /// separate buffers. Both out strings are assigned from the buffers whatever code comes
        /// back, so callers must check the returned EricFehlerCode before relying on them.
        /// </summary>
        public EricFehlerCode EricBearbeiteVorgang(string datenpuffer,
                                                   string datenartVersion,
                                                   EricBearbeitung bearbeitung,
                                                   EricDruckParameter druckParameter,
                                                   EricVerschluesselungsParameter cryptoParameter,
                                                   EricTransferParameter transferHandle,
                                                   out string rueckgabeXml,
                                                   out string serverantwortXml)
        {
            // The buffers are created before the call so their handles can go into the argument
            // array. They sit outside the using block and are disposed explicitly once their
            // content has been read.
            var rueckgabeWrapper = new EricUTF8Buffer(this);
            var serverAntwortWrapper = new EricUTF8Buffer(this);

            // Only pointers to the UTF-8 copies are passed, so the copies must live until the
            // native call returns. The using block ends after the return value has been converted,
            // so both pointers stay valid for the whole call.
            using (var datenpufferUTF8 = new EricUtf8String(datenpuffer))
            using (var datenartVersionUTF8 = new EricUtf8String(datenartVersion))
            {
                // Entries are positional and must match the delegate's parameter list. bearbeitung
                // is passed as its uint value. The print, crypto and transfer objects are passed
                // as they are, for the delegate to marshal.
                var callParameters = new object[] { datenpufferUTF8.Utf8Ptr,
                                                    datenartVersionUTF8.Utf8Ptr,
                                                    (uint)bearbeitung,
                                                    druckParameter,
                                                    cryptoParameter,
                                                    transferHandle,
                                                    rueckgabeWrapper.Handle,
                                                    serverAntwortWrapper.Handle };
                var result = Call<int, EricBearbeiteVorgangFunc>(EricBearbeiteVorgangName, callParameters);

                // Inhalt yields a managed string, so the out value no longer depends on the
                // wrapper. Reading it after Dispose would use the wrapper past the end of its
                // lifetime, so this order matters for each buffer.
                rueckgabeXml = rueckgabeWrapper.Inhalt;
                rueckgabeWrapper.Dispose();
                serverantwortXml = serverAntwortWrapper.Inhalt;
                serverAntwortWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// Hands an optional certificate handle and PIN plus the input text to the native export
        /// and returns the buffer's content. Unlike EricBearbeiteVorgang, the parameter object is
        /// split into its two fields here so that a null object can be expanded field by field.
        /// </summary>
        public EricFehlerCode EricDekodiereDaten(EricVerschluesselungsParameter verschluesselungsParameter,
                                                 string eingabe,
                                                 out string decodedXml)
        {
            var decodedXmlWrapper = new EricUTF8Buffer(this);
            
            /*
             * The verschluesselungsParameter can be null in the ERiC API. This is equal to:
             * { .zertifikatHandle=NULL, .pin=NULL }
             * 
             * Setting the .pin to NULL does not work in the ERiC API, therefore, we need to set it to string.Empty
             */
            var zertifikatHandle = verschluesselungsParameter is null
                                   ? IntPtr.Zero
                                   // the ERiC API's ZertifikatsHandle can be null, it is not required that it is a handle that was previously queried from EricGetHandleToCertificate
                                   : verschluesselungsParameter.ZertifikatHandle;
            // Example: with a null parameter the call receives IntPtr.Zero and "", so the native
            // side never sees a null PIN on that path. With a non-null parameter, both fields are
            // taken exactly as stored.
            var pin = verschluesselungsParameter is null
                      ? string.Empty
                      : verschluesselungsParameter.Pin;

            // eingabe goes in as a plain managed string rather than an EricUtf8String pointer, so
            // its encoding is whatever the delegate declares.
            var callParameters = new object[] { zertifikatHandle, pin, eingabe, decodedXmlWrapper.Handle };
            var result = Call<int, EricDekodiereDatenFunc>(EricDekodiereDatenName, callParameters);

            decodedXml = decodedXmlWrapper.Inhalt;
            // decodedXml is set from the buffer even when the returned code reports a failure.
            decodedXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricEinstellungAlleZuruecksetzen()
        {
            var result = Call<int, EricEinstellungAlleZuruecksetzenFunc>(EricEinstellungAlleZuruecksetzenName);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Reads one named setting. The name is passed as a UTF-8 pointer, and the value arrives
        /// through a return buffer that is copied to wert whatever the code says.
        /// </summary>
        public EricFehlerCode EricEinstellungLesen(string name, out string wert)
        {
            var wertWrapper = new EricUTF8Buffer(this);
            using (var nameUTF8 = new EricUtf8String(name))
            {
                var callParameters = new object[] { nameUTF8.Utf8Ptr, wertWrapper.Handle };
                var result = Call<int, EricEinstellungLesenFunc>(EricEinstellungLesenName, callParameters);

                wert = wertWrapper.Inhalt;
                wertWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// Both name and value are converted to UTF-8 and kept alive until the call returns, since
        /// only their pointers are passed.
        /// </summary>
        public EricFehlerCode EricEinstellungSetzen(string name, string wert)
        {
            using (var nameUTF8 = new EricUtf8String(name))
            using (var wertUTF8 = new EricUtf8String(wert))
            {
                var callParameters = new object[] { nameUTF8.Utf8Ptr, wertUTF8.Utf8Ptr };
                var result = Call<int, EricEinstellungSetzenFunc>(EricEinstellungSetzenName, callParameters);

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// Resets a single setting by name; the UTF-8 copy of the name is disposed only after the
        /// result has been converted.
        /// </summary>
        public EricFehlerCode EricEinstellungZuruecksetzen(string name)
        {
            using (var nameUTF8 = new EricUtf8String(name))
            {
                var callParameters = new object[] { nameUTF8.Utf8Ptr };
                var result = Call<int, EricEinstellungZuruecksetzenFunc>(EricEinstellungZuruecksetzenName, callParameters);

                return result.ToEricFehlerCode();
            }
        }

        public EricFehlerCode EricEntladePlugins()
        {
            var result = Call<int, EricEntladePluginsFunc>(EricEntladePluginsName);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// The input goes in as a plain string, and the formatted number comes back through a
        /// buffer. formattedSteuerNr is assigned from that buffer regardless of the result code.
        /// </summary>
        public EricFehlerCode EricFormatStNr(string eingabeSteuernummer,
                                             out string formattedSteuerNr)
        {
            var resultWrapper = new EricUTF8Buffer(this);
            
            var callParameters = new object[] { eingabeSteuernummer, resultWrapper.Handle };
            var result = Call<int, EricFormatStNrFunc>(EricFormatStNrName, callParameters);

            formattedSteuerNr = resultWrapper.Inhalt;
            resultWrapper.Dispose();
            
            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Pure validation: there is no output buffer, so the whole answer is the returned code.
        /// EricPruefeIdentifikationsMerkmal, EricPruefeBic, EricPruefeIban and EricPruefeBuFaNummer
        /// follow the same shape.
        /// </summary>
        public EricFehlerCode EricPruefeSteuernummer(string steuernummer)
        {
            var callParameters = new object[] { steuernummer };
            var result = Call<int, EricPruefeSteuernummerFunc>(EricPruefeSteuernummerName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// keyType is forwarded as a raw uint with no range check in this method.
        /// </summary>
        public EricFehlerCode EricPruefeZertifikatPin(string pathToKeystore,
                                                      string pin,
                                                      uint keyType)
        {
            var callParameters = new object[] { pathToKeystore, pin, keyType };
            var result = Call<int, EricPruefeZertifikatPinFunc>(EricPruefeZertifikatPinName, callParameters);

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricPruefeIdentifikationsMerkmal(string steuerId)
        {
            var callParameters = new object[] { steuerId };
            var result = Call<int, EricPruefeIdentifikationsMerkmalFunc>(EricPruefeIdentifikationsMerkmalName, callParameters);

            return result.ToEricFehlerCode();
        }



        /// <summary>
        /// fehlerCode is boxed as the enum itself, not cast to an integer as bearbeitung is in
        /// EricBearbeiteVorgang. The returned code describes this lookup, not the code being
        /// explained, and the text comes back through a buffer.
        /// </summary>
        public EricFehlerCode EricHoleFehlerText(EricFehlerCode fehlerCode,
                                                 out string klartextFehler)
        {
            var fehlerKlartextWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { fehlerCode, fehlerKlartextWrapper.Handle };
            var result = Call<int, EricHoleFehlerTextFunc>(EricHoleFehlerTextName, callParameters);

            klartextFehler = fehlerKlartextWrapper.Inhalt;
            fehlerKlartextWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// cryptoParameter is passed whole, unlike EricHoleZertifikatEigenschaften, which splits it
        /// into fields. Two buffers carry the two results, and each is read and then disposed in
        /// turn.
        /// </summary>
        public EricFehlerCode EricHoleZertifikatFingerabdruck(EricVerschluesselungsParameter cryptoParameter,
                                                              out string fingerabdruck,
                                                              out string signatur)
        {
            var fingerabdruckXmlWrapper = new EricUTF8Buffer(this);
            var signaturWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { cryptoParameter,
                                                fingerabdruckXmlWrapper.Handle,
                                                signaturWrapper.Handle };
            var result = Call<int, EricHoleZertifikatFingerabdruckFunc>(EricHoleZertifikatFingerabdruckName, callParameters);

            fingerabdruck = fingerabdruckXmlWrapper.Inhalt;
            fingerabdruckXmlWrapper.Dispose();

            signatur = signaturWrapper.Inhalt;
            signaturWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// cryptoParameter must not be null here. Its handle and PIN are read directly, without the
        /// null expansion that EricDekodiereDaten performs.
        /// </summary>
        public EricFehlerCode EricHoleZertifikatEigenschaften(EricVerschluesselungsParameter cryptoParameter,
                                                              out string zertifikatEigenschaften)
        {
            var zertifikatEigenschaftenWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { cryptoParameter.ZertifikatHandle,
                                                cryptoParameter.Pin,
                                                zertifikatEigenschaftenWrapper.Handle };
            var result = Call<int, EricHoleZertifikatEigenschaftenFunc>(EricHoleZertifikatEigenschaftenName, callParameters);

            zertifikatEigenschaften = zertifikatEigenschaftenWrapper.Inhalt;
            zertifikatEigenschaftenWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricPruefeBic(string bic)
        {
            var callParameters = new object[] { bic };
            var result = Call<int, EricPruefeBicFunc>(EricPruefeBicName, callParameters);

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricPruefeIban(string iban)
        {
            var callParameters = new object[] { iban };
            var result = Call<int, EricPruefeIbanFunc>(EricPruefeIbanName, callParameters);

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricSystemCheck()
        {
            var result = Call<int, EricSystemCheckFunc>(EricSystemCheckName);

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricPruefeBuFaNummer(string steuernummer)
        {
            var callParameters = new object[] { steuernummer };
            var result = Call<int, EricPruefeBuFaNummerFunc>(EricPruefeBuFaNummerName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Passes a certificate handle, such as one returned by EricGetHandleToCertificate, back to
        /// the library unchanged; only the code reports the outcome.
        /// </summary>
        public EricFehlerCode EricCloseHandleToCertificate(IntPtr ericZertifikatHandle)
        {
            var callParameters = new object[] { ericZertifikatHandle };
            var result = Call<int, EricCloseHandleToCertificateFunc>(EricCloseHandleToCertificateName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Goes through a dedicated helper that fills both out parameters directly. The helper's
        /// result type is already EricFehlerCode, so no ToEricFehlerCode step follows.
        /// </summary>
        public EricFehlerCode EricGetHandleToCertificate(out IntPtr ericZertifikatHandle,
                                                         out uint infoPinSupport,
                                                         string pathToKeystore)
        {
            return CallGetHandleToCertificate<EricFehlerCode, EricGetHandleToCertificateFunc>(EricGetHandleToCertificateName,
                                                                                              out ericZertifikatHandle,
                                                                                              out infoPinSupport,
                                                                                              pathToKeystore);
        }

        /// <summary>
        /// zertifikatInfo is passed as the object itself for the delegate to marshal; pin and pfad
        /// are plain strings.
        /// </summary>
        public EricFehlerCode EricCreateKey(string pin,
                                            string pfad,
                                            EricZertifikatsParameter zertifikatInfo)
        {
            var callParameters = new object[] { pin, pfad, zertifikatInfo };
            var result = Call<int, EricCreateKeyFunc>(EricCreateKeyName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// The certificate text comes back through a buffer and is assigned even when the code
        /// reports failure.
        /// </summary>
        public EricFehlerCode EricGetPublicKey(EricVerschluesselungsParameter cryptoParameter,
                                               out string certificate)
        {
            var certificateWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { cryptoParameter, certificateWrapper.Handle };
            var result = Call<int, EricGetPublicKeyFunc>(EricGetPublicKeyName, callParameters);

            certificate = certificateWrapper.Inhalt;
            certificateWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Like EricGetHandleToCertificate, this uses a dedicated helper that writes pinStatus and
        /// returns EricFehlerCode without conversion.
        /// </summary>
        public EricFehlerCode EricGetPinStatus(IntPtr ericCertificateHandle,
                                               out uint pinStatus,
                                               uint keyType)
        {
            return CallGetPinStatus<EricFehlerCode, EricGetPinStatusFunc>(EricGetPinStatusName,
                                                                          ericCertificateHandle,
                                                                          out pinStatus,
                                                                          keyType);
        }

        /// <summary>
        /// The three strings go in without UTF-8 wrapping, and success or failure is visible only
        /// in the returned code. EricKonvertiereZertifikat below follows the same shape with two
        /// strings.
        /// </summary>
        public EricFehlerCode EricChangePassword(string psePath,
                                                 string oldPin,
                                                 string newPin)
        {
            var callParameters = new object[] { psePath, oldPin, newPin };
            var result = Call<int, EricChangePasswordFunc>(EricChangePasswordName, callParameters);

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricKonvertiereZertifikat(string pin,
                                                        string pse)
        {
            var callParameters = new object[] { pin, pse };
            var result = Call<int, EricKonvertiereZertifikatFunc>(EricKonvertiereZertifikatName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Checks xml against datenartVersion, with both passed as UTF-8 pointers. Any messages
        /// arrive in errorMessage, which is assigned from the buffer whether or not the check
        /// passed.
        /// </summary>
        public EricFehlerCode EricCheckXml(string xml,
                                           string datenartVersion,
                                           out string errorMessage)
        {
            var errorMessageWrapper = new EricUTF8Buffer(this);
            using (var datenTextUTF8 = new EricUtf8String(xml))
            using (var datenartVersionUTF8 = new EricUtf8String(datenartVersion))
            {
                var callParameters = new object[] { datenTextUTF8.Utf8Ptr,
                                                    datenartVersionUTF8.Utf8Ptr,
                                                    errorMessageWrapper.Handle };
                var result = Call<int, EricCheckXmlFunc>(EricCheckXmlName, callParameters);

                errorMessage = errorMessageWrapper.Inhalt;
                errorMessageWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// Both inputs are UTF-8 copies kept alive until the call returns, and the list information
        /// comes back through a single buffer.
        /// </summary>
        public EricFehlerCode EricGetAuswahlListen(string datenartVersion,
                                                   string feldkennung,
                                                   out string listenInfoXml)
        {
            var listenInfoXmlWrapper = new EricUTF8Buffer(this);
            using (var datenartVersionUTF8 = new EricUtf8String(datenartVersion))
            using (var feldKennungUTF8 = new EricUtf8String(feldkennung))
            {
                var callParameters = new object[] { datenartVersionUTF8.Utf8Ptr,
                                                    feldKennungUTF8.Utf8Ptr,
                                                    listenInfoXmlWrapper.Handle };
                var result = Call<int, EricGetAuswahlListenFunc>(EricGetAuswahlListenName, callParameters);

                listenInfoXml = listenInfoXmlWrapper.Inhalt;

                listenInfoXmlWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// finanzamtLandNummer goes in as a plain string, and the list arrives as buffer content
        /// that is copied before disposal.
        /// </summary>
        public EricFehlerCode EricHoleFinanzaemter(string finanzamtLandNummer,
                                                   out string finanzamtListeXml)
        {
            var finanzamtListeXmlWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { finanzamtLandNummer, finanzamtListeXmlWrapper.Handle };
            var result = Call<int, EricHoleFinanzaemterFunc>(EricHoleFinanzaemterName, callParameters);

            finanzamtListeXml = finanzamtListeXmlWrapper.Inhalt;
            finanzamtListeXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Output only: the argument array holds just the buffer handle. EricHoleTestFinanzaemter
        /// and EricVersion use the same single-buffer form.
        /// </summary>
        public EricFehlerCode EricHoleFinanzamtLandNummern(out string finanzamtLandListeXml)
        {
            var finanzamtLandListeXmlWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { finanzamtLandListeXmlWrapper.Handle };
            var result = Call<int, EricHoleFinanzamtLandNummernFunc>(EricHoleFinanzamtLandNummernName, callParameters);

            finanzamtLandListeXml = finanzamtLandListeXmlWrapper.Inhalt;
            finanzamtLandListeXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricHoleTestFinanzaemter(out string testFinanzamtListeXml)
        {
            var testfinanzamtListeXmlWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { testfinanzamtListeXmlWrapper.Handle };
            var result = Call<int, EricHoleTestfinanzaemterFunc>(EricHoleTestfinanzaemterName, callParameters);

            testFinanzamtListeXml = testfinanzamtListeXmlWrapper.Inhalt;
            testfinanzamtListeXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }


        /// <summary>
        /// bufaNr is passed as a plain string, and whatever the export writes to the buffer is
        /// returned in testFinanzamtDatenXml.
        /// </summary>
        public EricFehlerCode EricHoleFinanzamtsdaten(string bufaNr,
                                                      out string testFinanzamtDatenXml)
        {
            var testfinanzamtDatenXmlWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { bufaNr, testfinanzamtDatenXmlWrapper.Handle };
            var result = Call<int, EricHoleFinanzamtsdatenFunc>(EricHoleFinanzamtsdatenName, callParameters);

            testFinanzamtDatenXml = testfinanzamtDatenXmlWrapper.Inhalt;
            testfinanzamtDatenXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Nine input strings are each converted to UTF-8, and all of them stay alive until the
        /// native call returns. The nested using chain disposes them in reverse order after the
        /// result has been converted.
        /// </summary>
        public EricFehlerCode EricCreateTh(string xml,
                                           string verfahren,
                                           string datenart,
                                           string vorgang,
                                           string testmerker,
                                           string herstellerid,
                                           string datenLieferant,
                                           string versionClient,
                                           string publicKey,
                                           out string xmlRueckgabe)
        {
            var xmlRueckgabeWrapper = new EricUTF8Buffer(this);
            using (var xmlUTF8 = new EricUtf8String(xml))
            using (var verfahrenUTF8 = new EricUtf8String(verfahren))
            using (var datenartUTF8 = new EricUtf8String(datenart))
            using (var vorgangUTF8 = new EricUtf8String(vorgang))
            using (var testmerkerUTF8 = new EricUtf8String(testmerker))
            using (var herstelleridUTF8 = new EricUtf8String(herstellerid))
            using (var datenLieferantUTF8 = new EricUtf8String(datenLieferant))
            using (var versionClientUTF8 = new EricUtf8String(versionClient))
            using (var publicKeyUTF8 = new EricUtf8String(publicKey))
            {
                // Order is positional and must match the delegate exactly. Swapping two entries
                // would still compile but send the wrong text, because all nine entries are the
                // same Utf8Ptr type.
                var callParameters = new object[] { xmlUTF8.Utf8Ptr,
                                                    verfahrenUTF8.Utf8Ptr,
                                                    datenartUTF8.Utf8Ptr,
                                                    vorgangUTF8.Utf8Ptr,
                                                    testmerkerUTF8.Utf8Ptr,
                                                    herstelleridUTF8.Utf8Ptr,
                                                    datenLieferantUTF8.Utf8Ptr,
                                                    versionClientUTF8.Utf8Ptr,
                                                    publicKeyUTF8.Utf8Ptr,
                                                    xmlRueckgabeWrapper.Handle };
                var result = Call<int, EricCreateThFunc>(EricCreateThName, callParameters);

                xmlRueckgabe = xmlRueckgabeWrapper.Inhalt;
                xmlRueckgabeWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }

        /// <summary>
        /// Splits an XML answer into four parts, each returned through its own buffer. All four
        /// buffers are created before the call, then read and disposed one after another in the
        /// same order as the out parameters.
        /// </summary>
        public EricFehlerCode EricGetErrorMessagesFromXmlAnswer(string xml,
                                                                out string transferTicket,
                                                                out string returnCodeTransferHeader,
                                                                out string errorMessageTransferHeader,
                                                                out string returnCodesAndErrorMessagesNutzdatenHeader)
        {
            var transferTicketWrapper = new EricUTF8Buffer(this);
            var returnCodeTransferHeaderWrapper = new EricUTF8Buffer(this);
            var errorMessageTransferHeaderWrapper = new EricUTF8Buffer(this);
            var returnCodesAndErrorMessagesNutzdatenHeaderWrapper = new EricUTF8Buffer(this);

            using (var xmlUTF8 = new EricUtf8String(xml))
            {
                var callParameters = new object[] { xmlUTF8.Utf8Ptr,
                                                    transferTicketWrapper.Handle,
                                                    returnCodeTransferHeaderWrapper.Handle,
                                                    errorMessageTransferHeaderWrapper.Handle,
                                                    returnCodesAndErrorMessagesNutzdatenHeaderWrapper.Handle };
                var result = Call<int, EricGetErrormessagesFromXmlAnswerFunc>(EricGetErrormessagesFromXmlAnswerName, callParameters);

                transferTicket = transferTicketWrapper.Inhalt;
                transferTicketWrapper.Dispose();

                returnCodeTransferHeader = returnCodeTransferHeaderWrapper.Inhalt;
                returnCodeTransferHeaderWrapper.Dispose();

                errorMessageTransferHeader = errorMessageTransferHeaderWrapper.Inhalt;
                errorMessageTransferHeaderWrapper.Dispose();

                returnCodesAndErrorMessagesNutzdatenHeader = returnCodesAndErrorMessagesNutzdatenHeaderWrapper.Inhalt;
                returnCodesAndErrorMessagesNutzdatenHeaderWrapper.Dispose();

                return result.ToEricFehlerCode();
            }
        }


        /// <summary>
        /// Three plain-string parts go in, and the buffer content is returned as elsterSteuernr,
        /// whatever code the call yields.
        /// </summary>
        public EricFehlerCode EricMakeElsterStnr(string steuernrBescheid,
                                                 string landesnr,
                                                 string bundesfinanzamtsnr,
                                                 out string elsterSteuernr)
        {
            var elsterSteuernrWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { steuernrBescheid, landesnr, bundesfinanzamtsnr, elsterSteuernrWrapper.Handle };
            var result = Call<int, EricMakeElsterStnrFunc>(EricMakeElsterStnrName, callParameters);

            elsterSteuernr = elsterSteuernrWrapper.Inhalt;
            elsterSteuernrWrapper.Dispose();

            return result.ToEricFehlerCode();
        }

        public EricFehlerCode EricVersion(out string versionInfoXml)
        {
            var versionInfoXmlWrapper = new EricUTF8Buffer(this);

            var callParameters = new object[] { versionInfoXmlWrapper.Handle };
            var result = Call<int, EricVersionFunc>(EricVersionName, callParameters);

            versionInfoXml = versionInfoXmlWrapper.Inhalt;
            versionInfoXmlWrapper.Dispose();

            return result.ToEricFehlerCode();
        }



        /// <summary>
        /// Register turns the managed delegate into the handle that native code receives. The
        /// native user-data slot always gets IntPtr.Zero here.
        /// </summary>
        public EricFehlerCode EricRegisterGlobalenFortschrittCallback(EricProgressCallback callback,
                                                                      object data)
        {
            // This must run before the call, because the argument array carries the returned
            // handle, not the delegate itself.
            var callbackHandle = Register(callback);
            var callParameters = new object[] { callbackHandle, IntPtr.Zero };

            var result = Call<int, EricRegisterGlobalenFortschrittCallbackFunc>(EricRegistriereGlobalenFortschrittCallbackName,
                callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Same sequence as the global variant, but aimed at the per-operation registration export.
        /// </summary>
        public EricFehlerCode EricRegisterFortschrittCallback(EricProgressCallback callback,
                                                              object data)
        {
            var callbackHandle = Register(callback);
            var callParameters = new object[] { callbackHandle, IntPtr.Zero };

            var result = Call<int, EricRegisterFortschrittCallbackFunc>(EricRegistriereFortschrittCallbackName, callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Wraps callback in an EricLogCallbackHelper whose lambda captures data, so data reaches
        /// the managed callback without passing through native code. The native user-data argument
        /// is IntPtr.Zero, and the pointer handed back to the lambda is ignored.
        /// </summary>
        public EricFehlerCode EricRegisterLogCallback(EricLogCallback callback,
                                                      bool writeEricLogFile,
                                                      object data)
        {
            var helper = new EricLogCallbackHelper((category, level, message, ptr) => callback(category, level, message, data));

            // The helper, not the caller's callback, is what is registered and sent to the native
            // side.
            var nativeCallbackPtr = Register(helper);

            // Convert.ToUInt32 maps the flag to 1 for true and 0 for false; for example,
            // writeEricLogFile = true sends 1u between the callback pointer and the zero user-data
            // pointer.
            var callParameters = new object[] { nativeCallbackPtr, Convert.ToUInt32(writeEricLogFile), IntPtr.Zero };

            var result = Call<int, EricRegisterLogCallbackFunc>(
                EricRegistriereLogCallbackName,
                callParameters);

            return result.ToEricFehlerCode();
        }

        /// <summary>
        /// Removes the managed registration first, then calls the registration export with null for
        /// both the callback handle and the user data. The export's result is discarded, so this
        /// method has no way to report a failure.
        /// </summary>
        public void EricUnregisterGlobalenFortschrittCallback(EricProgressCallback callback)
        {
            Unregister(callback);
            var callParameters = new object[] { null, null };
            Call<EricRegisterGlobalenFortschrittCallbackFunc>(EricRegistriereGlobalenFortschrittCallbackName,
                callParameters);
        }

        /// <summary>
        /// Same two steps as the global variant, against the per-operation registration export.
        /// </summary>
        public void EricUnregisterFortschrittCallback(EricProgressCallback callback)
        {
            Unregister(callback);
            var callParameters = new object[] { null, null };
            Call<EricRegisterFortschrittCallbackFunc>(EricRegistriereFortschrittCallbackName, callParameters);
        }

        public void EricUnregisterLogCallback(EricLogCallback callback)
        {
            Unregister(callback);
            // The log export takes three arguments, so the write-file flag sits as 0 between the
            // two nulls.
            var callParameters = new object[] { null, 0, null };
            Call<EricRegisterLogCallbackFunc>(EricRegistriereLogCallbackName, callParameters);
        }




        /// <summary>
        /// Creates a native return buffer and returns its raw handle, using the Call overload with
        /// a single type argument.
        /// </summary>
        public IntPtr EricRueckgabepufferErzeugen()
        {
            return Call<EricRueckgabepufferErzeugenFunc>(EricRueckgabepufferErzeugenName);
        }

        /// <summary>
        /// Returns the raw pointer the library reports for the buffer's contents; no copying or
        /// decoding happens in this method.
        /// </summary>
        public IntPtr EricRueckgabepufferInhalt(IntPtr ericRueckgabepufferHandle)
        {
            var callParameters = new object[] { ericRueckgabepufferHandle };
            return Call<IntPtr, EricRueckgabepufferInhaltFunc>(EricRueckgabepufferInhaltName, callParameters);
        }

        /// <summary>
        /// Returns the native int length unchanged, with no conversion to an error code.
        /// </summary>
        public int EricRueckgabepufferLaenge(IntPtr ericRueckgabepufferHandle)
        {
            var callParameters = new object[] { ericRueckgabepufferHandle };
            return Call<int, EricRueckgabepufferLaengeFunc>(EricRueckgabepufferLaengeName, callParameters);
        }

        /// <summary>
        /// Unlike the other code-returning methods, this one asks Call for EricFehlerCode directly,
        /// so ToEricFehlerCode is not applied.
        /// </summary>
        public EricFehlerCode EricRueckgabepufferFreigeben(IntPtr ericRueckgabepufferHandle)
        {
            var callParameters = new object[] { ericRueckgabepufferHandle };
            return Call<EricFehlerCode, EricRueckgabepufferFreigebenFunc>(EricRueckgabepufferFreigebenName, callParameters);
        }
    }
}
