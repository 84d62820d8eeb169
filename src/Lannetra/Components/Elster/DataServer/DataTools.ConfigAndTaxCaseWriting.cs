/*
 * Handles the configuration and tax-case side of DataTools: counting logged payroll tax cases,
 * editing the scale option in the stored configuration, and mapping single tax cases onto database
 * entities. ExecSetScaleOption reads the configuration XML through ReadConfigData, changes the
 * Zentrale/Konfiguration/ScaleOption text, and passes the whole document to AddChgConfigData.
 * AddChgConfigData clears old GUID and message lists, then writes the Zentrale node into the
 * general row inside one transaction. WriteSingleTaxDataCaseToDb fills a TaxDataEntity and a
 * BlobDataEntity that share one GUID, taking fields from the Verwaltung section and falling back
 * to the business data for missing identity fields. Failures surface as ElsterException.
 */
using Valvavel.Core.Persistence;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Lannetra.Components.Elster.DataServer {
 public partial class DataTools {
        /// <summary>
        /// Führt das Ermitteln der Anzahl der Lohnsteuerfälle im Log, die einer Maßgabe entsprechen, aus.
        /// </summary>
        /// <param name="beginWithYearAndOlder">Angabe des Anfangs der Jahres-Zeitspanne</param>
        /// <returns>Anzahl der Lohnsteuerfälle im Log, die in der vorgegebenen Zeitspanne versendet wurden.</returns>
        /// <exception cref="ElsterException">falls irgendein Datenbankzugriffsfehler bzw. ein falscher Eingabeparameter vorliegt</exception>
        public int ExecNumberOfLogeTaxCases(int beginWithYearAndOlder) {
            // Any exception from the load, including failures in the context scope itself, is
            // wrapped into an ElsterException that carries the requested year.
            try {
                // The scope binds the SQLite entity context for the load below, so TaxDataCount
                // reads through that context.
                using (new EntityContextScope(SqLiteEntityContext)) {
                    TaxDataCount tdCount = TaxDataCount.LoadEntityLogeTaxDataCountBeginWithYearAndOlder(beginWithYearAndOlder);
                    // A missing count record gives -1, so a caller can tell it apart from a
                    // genuine count of 0.
                    return tdCount == null ? -1 : tdCount.Anzahl;
                }
            }
            catch (Exception e) {
                // e.ToString() puts the exception type, message and stack trace into the text, not
                // only e.Message.
                throw new ElsterException(string.Format(CultureInfo.InvariantCulture, "Die Lohn-Steuerdatenfälle, die im Jahr {0} oder früher versendet wurden, konnten nicht ermittelt werden. Ursache: {1}!", beginWithYearAndOlder, e.ToString()),
                    -2147220986);
            }
        }

        /// <summary>
        /// Ändert Elster Datenbanktabelle (Generaltabelle).
        /// </summary>
        /// <param name="scaleOption">in Generaltabelle zu schreibende "Scalierungsinformation"</param>
        /// <param name="resetOption">wenn false muss vorhandene "Scalierungsinformation" von der neuen ergänzt werden</param>
        /// <exception cref="ElsterException">falls Die Elster Datenbank kann nicht geändert bzw. die vorhandene XML-Konfiguration nicht gelesen werden</exception>
        public void ExecSetScaleOption(ElsterDbDeclarations.ScaleOption scaleOption, bool resetOption, ref ElsterDbDeclarations.ErrorCode errCode, ref string errorText) {
            // The disposal check runs first, so a disposed instance fails before any configuration
            // is read or written.
            CheckIfObjectIsDisposed();
            try {
                string configDoc = string.Empty;
                // ReadConfigData fills configDoc through its ref parameter; the empty string is
                // only the starting value.
                ReadConfigData(ref configDoc);
                configDoc = XmlUtils.SetUtf8Declaration(configDoc);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(configDoc);

                XmlNode n_Zentrale = doc.SelectSingleNode("//Zentrale"); // ohne "string.Concat("//", ElsterConstants.I39_ZB_Zentrale)" um auch "Zentrale" ohne das Namespace-Prefix "dsrv:" zu lesen
                // If Zentrale, Konfiguration or ScaleOption is missing, no text is changed, but
                // the document is still passed to AddChgConfigData and written back.
                if (n_Zentrale != null) {
                    XmlNode n_ZentraleKonfiguration = n_Zentrale.SelectSingleNode("Konfiguration");
                    if (n_ZentraleKonfiguration != null) {
                        XmlNode n_ZentraleKonfiguration_ScaleOption = n_ZentraleKonfiguration.SelectSingleNode("ScaleOption");
                        if (n_ZentraleKonfiguration_ScaleOption != null) {
                            // Reset mode replaces the text outright; NoOption clears it, and an
                            // enum value not listed leaves the existing text as it was.
                            if (resetOption) {
                                switch (scaleOption) {
                                    case ElsterDbDeclarations.ScaleOption.Single:
                                        n_ZentraleKonfiguration_ScaleOption.InnerText = "SINGLE";
                                        break;
                                    case ElsterDbDeclarations.ScaleOption.Config:
                                        n_ZentraleKonfiguration_ScaleOption.InnerText = "CONFIG";
                                        break;
                                    case ElsterDbDeclarations.ScaleOption.NoOption:
                                        n_ZentraleKonfiguration_ScaleOption.InnerText = string.Empty;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else {
                                // Merge mode treats the stored text as a pipe-separated list.
                                // Example: stored "SINGLE" plus Config gives "SINGLE|CONFIG";
                                // Config again leaves it unchanged; starting from empty, Config
                                // gives "CONFIG" with no leading pipe.
                                string newScaleOptionStr = n_ZentraleKonfiguration_ScaleOption.InnerText;
                                string newScaleOption = string.Empty;
                                switch (scaleOption) {
                                    case ElsterDbDeclarations.ScaleOption.Single:
                                        newScaleOption = "SINGLE";
                                        break;
                                    case ElsterDbDeclarations.ScaleOption.Config:
                                        newScaleOption = "CONFIG";
                                        break;
                                    case ElsterDbDeclarations.ScaleOption.NoOption:
                                        break;
                                    default:
                                        break;
                                }
                                // The duplicate check is a substring test on the whole stored
                                // string, and NoOption leaves newScaleOption empty so nothing is
                                // appended.
                                if (!string.IsNullOrEmpty(newScaleOption) && !(newScaleOptionStr.Contains(newScaleOption))) {
                                    if (!string.IsNullOrEmpty(newScaleOptionStr))
                                        newScaleOptionStr += "|";
                                    newScaleOptionStr += newScaleOption;
                                }
                                // The text is written back even when the merge left it unchanged.
                                n_ZentraleKonfiguration_ScaleOption.InnerText = newScaleOptionStr;
                            }
                        }
                    }
                }
                // The whole document, not just the changed node, goes to AddChgConfigData; its
                // false result for empty input is not checked here.
                AddChgConfigData(doc.InnerXml);
            }
            catch (Exception e) {
                // The ref outputs are set before the throw, so the caller's variables hold the
                // code and text when the exception reaches it.
                errCode = ElsterDbDeclarations.ErrorCode.ReadAccessFailed; // DB-Zugriffsfehler
                errorText = "Die Generaltabelle der Elster Datenbank konnte nicht geändert werden.";
                throw new ElsterException(String.Format("Database general table write access failed: {0}", e.Message), -2147220985);
            }
        }

        #region CSharp Helper methods

        /// <summary>
        /// Returns false only for null or empty input; otherwise it returns true or throws.
        /// </summary>
        private bool AddChgConfigData(string xmlConfigIn) {
            if (string.IsNullOrEmpty(xmlConfigIn))
                return false;

            try {
                XmlDocument modOutDataDocument = new XmlDocument();
                modOutDataDocument.LoadXml(xmlConfigIn);
                // Zentrale is first looked up as the document element, then anywhere in the
                // document with "//", so a nested Zentrale is also found.
                XmlNode modOutDataZB = modOutDataDocument.SelectSingleNode("Zentrale");
                if (modOutDataZB == null) {
                    modOutDataZB = modOutDataDocument.SelectSingleNode(string.Concat("//", "Zentrale"));
                }

                // Without a Zentrale node nothing is cleaned up or written, yet the method still
                // returns true.
                if (modOutDataZB != null) {
                    // Alte GUIDs löschen
                    CleanupSendCasesGuidList();

                    // Alte Meldungen löschen
                    CleanupGeneralList();

                    using (new EntityContextScope(this.SqLiteEntityContext)) {
                        var general = new EntityAccessor<GeneralEntity>();
                        var sendCases = new EntityAccessor<SendCasesEntity>();
                        var certificates = new EntityAccessor<CertificatesEntity>();

                        // All general rows are loaded so the single configuration row can be
                        // reused instead of adding another.
                        IList<GeneralEntity> generals = general.LoadEntities();

                        using (EntityTransactionScope transaction = new EntityTransactionScope()) {
                            GeneralEntity generalEntity;

                            // Exactly one existing row is updated; any other count, including
                            // zero, makes general.New() create a fresh entity.
                            if (generals.Count == 1) {
                                generalEntity = generals[0];
                            }
                            else {
                                generalEntity = general.New();
                            }

                            // WriteConfigDataToDb fills the general row and the send-case and
                            // certificate accessors from the Zentrale node.
                            WriteConfigDataToDb(generalEntity, sendCases, certificates, modOutDataZB);

                            // Complete is reached only if WriteConfigDataToDb returned; an
                            // exception leaves the scope without it, so the writes are not
                            // committed.
                            transaction.Complete();
                        }
                    }
                }

            }
            catch (Exception e) {
                // Every failure, whether from XML parsing, the cleanup calls or the database,
                // becomes E_INVALIDDATA, and only e.Message is kept.
                throw new ElsterException(string.Format("Illegal configuration data: {0}!", e.Message),
                    ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }

            return true;
        }

        /// <summary>
        /// Fills the two entities in place and returns the case GUID through innerGuid; nothing is
        /// saved here, so the caller stores the entities.
        /// </summary>
        private void WriteSingleTaxDataCaseToDb(TaxDataEntity taxDataEntity, XmlNode node, BlobDataEntity blobDataEntity, ref string innerGuid) {
            string dateAbrech = string.Empty;

            XmlNode inGuid = node.SelectSingleNode("GUID");
            if (inGuid == null) {
                // A case without a GUID element gets a freshly generated one.
                innerGuid = Guid.NewGuid().ToString();
            }
            else {
                // Parsing through Guid normalizes the text, e.g. a braced upper-case GUID becomes
                // lower-case hyphenated form; text that is not a GUID throws FormatException.
                innerGuid = (new Guid(inGuid.InnerText)).ToString();
            }

            // Hauptfelder
            taxDataEntity.Guid = innerGuid;
            // The blob record is linked to the tax record by the same GUID.
            blobDataEntity.TaxDataGuid = innerGuid;
            // Version is fixed at "2.0" whatever the input carries.
            taxDataEntity.Version = "2.0";

            XmlNode n_Management = node.SelectSingleNode("Verwaltung");
            if (n_Management != null) {
                XmlAttributeCollection xmlAttributeCollection = n_Management.Attributes;
                if (xmlAttributeCollection != null) {
                    // Attributes are copied only when present; "xmlns:ns1" is read by its
                    // qualified name as a namespace declaration attribute.
                    if (xmlAttributeCollection.GetNamedItem("creator") != null) {
                        taxDataEntity.Creator = xmlAttributeCollection.GetNamedItem("creator").InnerText;
                    }
                    if (xmlAttributeCollection.GetNamedItem("xmlns:ns1") != null) {
                        taxDataEntity.NameSpace1 = xmlAttributeCollection.GetNamedItem("xmlns:ns1").InnerText;
                    }
                }

                XmlNode n_ManagementConfig = n_Management.SelectSingleNode("Konfiguration");
                if (n_ManagementConfig != null) {
                    taxDataEntity.PgmName = GetStringFromChildNode(n_ManagementConfig, "PgmName");
                    taxDataEntity.PgmId = GetStringFromChildNode(n_ManagementConfig, "PgmID");
                    taxDataEntity.AppTitle = GetStringFromChildNode(n_ManagementConfig, "AppTitle");
                    taxDataEntity.RegPath = GetStringFromChildNode(n_ManagementConfig, "RegPath");
                }

                XmlNode n_ManagementParam = n_Management.SelectSingleNode("Parameter");
                if (n_ManagementParam != null) {
                    taxDataEntity.Testmerker = GetStringFromChildNode(n_ManagementParam, "Testmerker");
                    taxDataEntity.Preview = GetBoolFromChildNode(n_ManagementParam, "Preview", "N");
                    taxDataEntity.TransferTicket = GetStringFromChildNode(n_ManagementParam, "TransferTicket");
                }

                XmlNode n_ManagementElsaLx = n_Management.SelectSingleNode("LX_Elsa");
                if (n_ManagementElsaLx != null) {
                    taxDataEntity.FirmaId = GetStringFromChildNode(n_ManagementElsaLx, "FirmaId");
                    // CompanyGuid is set only when FirmaGuid has non-whitespace content, so a
                    // blank value keeps whatever the entity already holds.
                    string companyGuidStr = GetStringFromChildNode(n_ManagementElsaLx, "FirmaGuid");
                    if (!string.IsNullOrWhiteSpace(companyGuidStr)) {
                        taxDataEntity.CompanyGuid = companyGuidStr;
                    }
                    taxDataEntity.Firma1 = GetStringFromChildNode(n_ManagementElsaLx, "Firma1");
                    taxDataEntity.Firma2 = GetStringFromChildNode(n_ManagementElsaLx, "Firma2");
                    taxDataEntity.Strasse = GetStringFromChildNode(n_ManagementElsaLx, "Strasse");
                    taxDataEntity.Plz = GetStringFromChildNode(n_ManagementElsaLx, "Plz");
                    taxDataEntity.Ort = GetStringFromChildNode(n_ManagementElsaLx, "Ort");
                    taxDataEntity.Tel = GetStringFromChildNode(n_ManagementElsaLx, "Tel");
                    taxDataEntity.Email = GetStringFromChildNode(n_ManagementElsaLx, "Email");
                    taxDataEntity.Web = GetStringFromChildNode(n_ManagementElsaLx, "Web");
                    taxDataEntity.FaName = GetStringFromChildNode(n_ManagementElsaLx, "FaName");
                    taxDataEntity.FaStrasse = GetStringFromChildNode(n_ManagementElsaLx, "FaStrasse");
                    taxDataEntity.FaPlz = GetStringFromChildNode(n_ManagementElsaLx, "FaPlz");
                    taxDataEntity.FaOrt = GetStringFromChildNode(n_ManagementElsaLx, "FaOrt");
                    taxDataEntity.SteuerNr = GetStringFromChildNode(n_ManagementElsaLx, "SteuerNr");
                    // The numeric fields are read with bounds passed to GetLongFromChildNode:
                    // BundesLand 0 to 15, both months 1 to 12.
                    taxDataEntity.BundesLand = GetLongFromChildNode(n_ManagementElsaLx, "BundesLand", 0,
                        15);
                    taxDataEntity.DatWVonJahr = GetDateFromChildNode(n_ManagementElsaLx, "DatWVonJahr");
                    taxDataEntity.DatWBisJahr = GetDateFromChildNode(n_ManagementElsaLx, "DatWBisJahr");
                    taxDataEntity.DatEndElsSend = GetDateFromChildNode(n_ManagementElsaLx, "DatEndElsA");
                    taxDataEntity.VonMonat = GetLongFromChildNode(n_ManagementElsaLx, "VonMonat", 1, 12);
                    taxDataEntity.BisMonat = GetLongFromChildNode(n_ManagementElsaLx, "BisMonat", 1, 12);
                    taxDataEntity.DateAbrech = GetDateFromChildNode(n_ManagementElsaLx, "DateAbrech");
                    // DateAbrech is read twice: as a date for the entity and as raw text kept in
                    // dateAbrech for the year derivation further down.
                    dateAbrech = GetStringFromChildNode(n_ManagementElsaLx, "DateAbrech");
                    taxDataEntity.IsKorrektur = GetBoolFromChildNode(n_ManagementElsaLx, "IsKorrektur", "0");
                    taxDataEntity.IsKennz39ToSend = GetBoolFromChildNode(n_ManagementElsaLx, "GetKz39", "0");
                }

                // UTG-Bereich
                XmlNode n_utg = n_Management.SelectSingleNode("IF_Vars");
                if (n_utg != null) {
                    taxDataEntity.DatLiefTransfHead = GetStringFromChildNode(n_utg, "DatenLiefTH");
                    taxDataEntity.DatLiefNuDaHead = GetStringFromChildNode(n_utg, "DatenLiefNDH");
                    taxDataEntity.DatLiefName = GetStringFromChildNode(n_utg, "IFSenderName");
                    taxDataEntity.DatLiefStrasse = GetStringFromChildNode(n_utg, "IFSenderStrasse");
                    taxDataEntity.DatLiefPlz = GetStringFromChildNode(n_utg, "IFSenderPlz");
                    taxDataEntity.DatLiefOrt = GetStringFromChildNode(n_utg, "IFSenderOrt");
                    taxDataEntity.DatLiefTel = GetStringFromChildNode(n_utg, "IFSenderTel");
                    taxDataEntity.DatLiefEmail = GetStringFromChildNode(n_utg, "IFSenderEmail");

                    // IFZeitraumArt is read with bounds 0 to 3 and IFZeitraumWahl with 0 to 54.
                    long zeitraumArt = GetLongFromChildNode(n_utg, "IFZeitraumArt", 0, 3);
                    long zeitraumWahl = GetLongFromChildNode(n_utg, "IFZeitraumWahl", 0, 54);
                    // When the type is 1 and the choice is 1 to 4, the choice is shifted by 40
                    // before storing, e.g. 3 becomes 43; all other values are stored as read.
                    if (((zeitraumArt == 1) && (zeitraumWahl >= 1) && (zeitraumWahl <= 4))) {
                        zeitraumWahl = zeitraumWahl + 40;
                    }
                    taxDataEntity.Zeitraum = zeitraumWahl;
                }

                XmlNode n_Info = n_Management.SelectSingleNode("KorbInfo");
                if (n_Info != null) {
                    taxDataEntity.Ident = GetStringFromChildNode(n_Info, "Ident");
                    taxDataEntity.Status = GetStringFromChildNode(n_Info, "Status");
                    taxDataEntity.SendAfterGuid = GetStringFromChildNode(n_Info, "SendAfter");
                    taxDataEntity.DateSupplied = GetDateFromChildNode(n_Info, "DateSupplied");
                    taxDataEntity.DateDelivered = GetDateFromChildNode(n_Info, "DateDelivered");
                    taxDataEntity.UserIdAuthor = GetStringFromChildNode(n_Info, "UserIDAuthor");
                    taxDataEntity.UserIdSender = GetStringFromChildNode(n_Info, "UserIDSender");
                    // Materialnummer is taken from the Konfiguration node, not from KorbInfo like
                    // the fields around it.
                    taxDataEntity.Materialnummer = GetStringFromChildNode(n_ManagementConfig, "Materialnummer");
                    taxDataEntity.IsProducerTest = GetBoolFromChildNode(n_Info, "ProducerTest", "0");
                    taxDataEntity.IsTest = GetBoolFromChildNode(n_Info, "Test", "0");
                    taxDataEntity.IsRepetition = GetBoolFromChildNode(n_Info, "Repetition", "0");
                    taxDataEntity.IsCorrection = GetBoolFromChildNode(n_Info, "Correction", "0");
                    taxDataEntity.IsToAssignAsSended = GetBoolFromChildNode(n_Info, "IndicateAsSended", "0");
                    taxDataEntity.IsTransferRefund = GetBoolFromChildNode(n_Info, "TransferRefund", "0");
                    taxDataEntity.IsRecallDebtOrder = GetBoolFromChildNode(n_Info, "RecallDirectoryDebitAuth", "0");
                    taxDataEntity.TaxType = GetStringFromChildNode(n_Info, "TaxType");
                    // Year is read with bounds 2000 to 2100 and Code with 1 to 31122100.
                    taxDataEntity.Year = GetLongFromChildNode(n_Info, "Year", 2000, 2100);
                    taxDataEntity.Code = GetLongFromChildNode(n_Info, "Code", 1, 31122100);
                }
            }

            // wenn wichtige Elemente in Management nicht gesetzt sind,
            // versuchen die Felder aus den fachlichen Daten zu extrahieren
            if (string.IsNullOrEmpty(taxDataEntity.TaxType) || (taxDataEntity.Year == -1) ||
                (taxDataEntity.Code == -1) || string.IsNullOrEmpty(taxDataEntity.Firma1)) {
                string firma1 = string.Empty, taxTypeS = string.Empty, fedTaxNr = string.Empty, taxIdentNr = string.Empty;
                int year = -1, code = -1;
                bool isTest = false, isRepetition = false, isCorrection = false;
                try {
                    // The fields are extracted from the whole case node into the locals; their
                    // initial values mark "not found".
                    ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref firma1, ref taxTypeS, ref fedTaxNr, ref taxIdentNr,
                        ref year, ref code, ref isTest, ref isRepetition, ref isCorrection, false);
                }
                catch (ElsterException eex) {
                    // ElsterExceptions with codes below 5000 are swallowed so whatever fields were
                    // filled before the error are still used; higher codes and other exception
                    // types propagate.
                    if (eex.ErrorCode >= 5000) {
                        throw;
                    }
                }

                // Only non-empty extracted values overwrite the entity, so values from Verwaltung
                // are not cleared by blanks.
                if (!string.IsNullOrEmpty(taxTypeS))
                    taxDataEntity.TaxType = taxTypeS;
                if (!string.IsNullOrEmpty(fedTaxNr))
                    taxDataEntity.FedTaxNr = fedTaxNr;
                if (!string.IsNullOrEmpty(taxIdentNr))
                    taxDataEntity.TaxIdentNr = taxIdentNr;
                // For ELStAM types from 2015 on, or with an unknown year, the year may come from the
                // yyyyMMdd billing date; "20160131" would give 2016. If parsing fails, year is used,
                // even when it is -1.
                if (IsTaxTypeElstam(taxTypeS) && (year == -1 || year >= 2015)) {
                    // dateAbrech holds the billing date read from LX_Elsa, if one was supplied.
                    if (!string.IsNullOrEmpty(dateAbrech)) {
                        // An unparseable date falls back to year, which may be -1 and then
                        // overwrites the entity's Year.
                        DateTime yearDate;
                        taxDataEntity.Year = DateTime.TryParseExact(dateAbrech, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out yearDate) ? yearDate.Year : year;
                    }
                    else if (year != -1)
                        taxDataEntity.Year = year;
                }
                else if (year != -1) {
                    taxDataEntity.Year = year;
                }

                // Code is replaced only when extraction found one; otherwise the value read from
                // KorbInfo stays.
                if (code != -1) {
                    taxDataEntity.Code = code;
                }

                // Firma1 falls back to the employer name read from the tax data only when no
                // company name was supplied.
                if (string.IsNullOrEmpty(taxDataEntity.Firma1) && !string.IsNullOrEmpty(firma1))
                    taxDataEntity.Firma1 = firma1;
            }
            else {
                // Identity fields from Verwaltung are complete here; only the tax numbers are
                // filled, and only when both FedTaxNr and TaxIdentNr are empty.
                string taxId = string.Empty, taxTypeS = string.Empty, fedTaxNr = string.Empty, taxIdentNr = string.Empty;
                int year = -1, code = -1;
                if (string.IsNullOrEmpty(taxDataEntity.FedTaxNr) && string.IsNullOrEmpty(taxDataEntity.TaxIdentNr)) {
                    XmlNode realData_data = node.SelectSingleNode("RealData");
                    XmlDocument xmlDocRD = new XmlDocument();
                    // Without a RealData child node, the string GetStringFromChildNode returns is
                    // wrapped in RealData tags and parsed, so the extractor still receives a
                    // RealData element.
                    if (realData_data == null) {
                        xmlDocRD.LoadXml(WithStartTagBraces("RealData") + GetStringFromChildNode(node, "RealData") + WithEndTagBraces("RealData"));
                        realData_data = xmlDocRD.SelectSingleNode("RealData");
                    }
                    if (realData_data != null) {
                        GetTaxCaseIdentifierFieldsOfAstData(realData_data, ref taxId, ref fedTaxNr, ref taxIdentNr, ref year, ref code);
                    }

                    // As in the fallback branch, only non-empty values are written.
                    if (!string.IsNullOrEmpty(fedTaxNr))
                        taxDataEntity.FedTaxNr = fedTaxNr;
                    if (!string.IsNullOrEmpty(taxIdentNr))
                        taxDataEntity.TaxIdentNr = taxIdentNr;
                }
            }

            // BLOBS (es werden je nach Steuerart noch weitere BLOBS reingeschrieben, siehe unten)
            blobDataEntity.Data = GetByteArrayFromChildNode(node, "RealData");
            blobDataEntity.Result = GetByteArrayFromNode(node, "Result");

            // The Employees blob is filled only for TaxType "LStB"; for other types that field
            // keeps its current value.
            if (taxDataEntity.TaxType == "LStB") {
                blobDataEntity.Employees = GetByteArrayFromChildNode(node, "Employees");
            }
        }
        #endregion
    }
}
