/*
 * Reads and writes tax-data cases and the general configuration in a SQLite-backed entity store,
 * converting between XML and entity objects. On the query path, ElsterDatenQueryProcess turns a
 * tag and select list into _listTag, loads every TaxDataEntity, gets each case's XML through
 * ExecGetData and cuts out each requested node with ElsterDatenSingleQueryProcess. On the write
 * path, AddTaxData checks each incoming Steuerdaten node with IsTaxCaseDuplex and hands it to
 * WriteSingleTaxDataCaseToDb, which maps the Verwaltung subnodes to entity fields and fills
 * missing identifiers from the case data itself. ExecSetScaleOption edits the scale option node of
 * the stored configuration and saves it through AddChgConfigData. Database work runs inside an
 * EntityContextScope on SqLiteEntityContext, and writes run inside an EntityTransactionScope whose
 * Complete is reached only if no exception occurs first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.SqlQuery;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.Elster.DbUtilities;
using RemoveTaxCases = Lannetra.Components.Elster.DataServer.RemoveTaxCases;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;


namespace Tallatix.Elster.DataServer
{
	public partial class DataTools
    {
        #region ExecGetData

        #region ElsterDaten query

        /// <summary>
        /// Builds one XML string that holds, for every stored tax case, a Steuerdaten wrapper
        /// containing the nodes named by tag and qSelect; action, mode and qWhere are not read
        /// here.
        /// </summary>
        private void ElsterDatenQueryProcess(DataProviderActionType action, DataAccessMode mode,
		    		string tag, string qSelect, string qWhere, ref string xmlOut)
        {
			// _listTag is instance state shared with the per-case loop below, so it is emptied
			// first to drop the paths of an earlier call.
			_listTag.Clear();

			if(String.IsNullOrEmpty(tag))
			{
				tag = "";
			}
			// Strips blanks, outer parentheses and edge commas, e.g. " (,Name,) " becomes
			// "(,Name,)", then ",Name,", then "Name"; commas inside the list are kept.
			tag = tag.Trim();
			tag = tag.TrimStart('(');
			tag = tag.TrimEnd(')');
			tag = tag.Trim();
			tag = tag.Trim(',');
			tag = tag.Trim();

			qSelect = qSelect.Trim();
			qSelect = qSelect.TrimStart('(');
			qSelect = qSelect.TrimEnd(')');
			qSelect = qSelect.Trim();
			qSelect = qSelect.Trim(',');
			qSelect = qSelect.Trim();

			if(tag != "" || qSelect != "")
			{
			    // A "*" in either part leaves _listTag empty, so each case then yields only an
			    // empty Steuerdaten start and end tag pair.
			    if (tag != "*" && qSelect != "*")
			    {
                    // Joins both lists and drops edge commas, e.g. tag "" and qSelect "Year" give
                    // ",Year", then "Year"; tag "Name" gives "Name,Year" and two entries.
                    qSelect = String.Format("{0},{1}", tag, qSelect);
                    qSelect = qSelect.Trim(',');
                    if (qSelect != "")
                    {
                        String[] valueList = qSelect.Split(',');
                        for (int i = 0; i < valueList.Length; i++)
                        {
                            _listTag.Add(valueList[i]);
                        }
                    }
                }
            }

            try
            {
                System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();

                using (new EntityContextScope(SqLiteEntityContext))
                {
                    // Loads every tax case; no filter is applied, so the output grows with the
                    // whole table.
                    IList<TaxDataEntity> list = new EntityAccessor<TaxDataEntity>().LoadEntities();
                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        foreach (TaxDataEntity data in list)
                        {
                            sbTemp.Append(WithStartTagBraces(ElsdatSteuerdaten));
                            
                            string xmlTemp = "";
                            // Fetches the complete XML of one case by its Guid; each requested
                            // path is then taken from this string.
                            ExecGetData(DataProviderActionType.ActionGetDataFromTaxData, data.Guid,"",ref xmlTemp);

                            for (int i = 0; i < _listTag.Count; i++)
                            {
                                string queryXml;
                                // Each path parses xmlTemp again; a path with no match adds
                                // nothing.
                                ElsterDatenSingleQueryProcess(xmlTemp, _listTag[i], out queryXml);
                                sbTemp.Append(queryXml);
                            }
                            sbTemp.Append(WithEndTagBraces(ElsdatSteuerdaten));
                        }

                        // Completing the scope after the loop means a failure on any case leaves
                        // xmlOut unchanged, since it is only assigned afterwards.
                        scope.Complete();
                    }
                    list.Clear();
                }

                // xmlOut is written only after all cases are done; on OutOfMemoryException the
                // caller's value stays as it was.
                xmlOut = sbTemp.ToString(0, sbTemp.Length);
            }
            catch (OutOfMemoryException)
            {
                // Logs the failing method's name prefixed with "OutOfMem" and returns instead of
                // rethrowing.
                string str1 = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name.ToString());
                Log.Trace(str1.Substring(0, 30));
            }
        }

		/// <summary>
		/// Returns the OuterXml of the first node that queryXpath selects in xmlDataIn, or an empty
		/// string when nothing matches.
		/// </summary>
		private static void ElsterDatenSingleQueryProcess(
			string xmlDataIn,string queryXpath,
			out string xmlOut)
		{
			xmlOut = "";
			
			try
			{
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlDataIn);

                // Relative paths are anchored under the case wrappers, e.g. "Year" becomes
                // ElsdatElsterDaten + "/" + ElsdatSteuerdaten + "/Year"; a path that already names
                // ElsdatSteuerdaten is used as given.
                if (queryXpath.Contains(ElsdatSteuerdaten) == false)
                {
                    queryXpath = ElsdatSteuerdaten + "/" + queryXpath;
                    if (queryXpath.Contains(ElsdatElsterDaten) == false)
                    {
                        queryXpath = ElsdatElsterDaten + "/" + queryXpath;
                    }
                }

				// Only the first match is taken, so repeated elements yield just their first
				// occurrence.
				XmlNode node = doc.SelectSingleNode(queryXpath);
				if(node != null)
				{
					xmlOut = node.OuterXml;
				}
			}
			catch(Exception)
			{
				// Any parse or XPath failure is replaced by this ElsterException and the original
				// exception is not attached.
				throw new ElsterException(String.Format("Failed to operate the data query!"), 
                    -2147220986);
			}
		}
		#endregion

		#endregion 
		#region Exec modifying functions

        #region ExecAddTaxData

        /// <summary>
        /// Stores each Steuerdaten node of xmlDataIn as a new tax case and returns the
        /// removeProtocol value of the last node checked, or true when the input is empty or holds
        /// no such node.
        /// </summary>
        private bool AddTaxData(ref string guidListOut, string tagTmp, string xmlDataIn,
                                ref ErrorCode errCode, ref string errorTitle,
                                ref string errorText, ref string errorDetails)
        {
            bool removeProtocol = true;

            if (xmlDataIn != "")
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlDataIn);

                XmlNodeList xmlNodeList = doc.GetElementsByTagName(ElsdatSteuerdaten);

                using (new EntityContextScope(SqLiteEntityContext))
                {
                    foreach (XmlNode node in xmlNodeList)
                    {
                        // IsTaxCaseDuplex reports whether the case already exists and fills the
                        // error ref parameters; its result is inverted so true means the node may
                        // be written.
                        removeProtocol = !IsTaxCaseDuplex(node, ref errCode, ref errorTitle, ref errorText, ref errorDetails);

                        // A node is also written when the check flagged it as a duplicate case
                        // through ErrorCode.DuplexDataCase.
                        if (removeProtocol || (errCode == ErrorCode.DuplexDataCase))
                        {
                            // One entity and one transaction per node, so nodes written before a
                            // failing node stay committed.
                            TaxDataEntity taxData = new EntityAccessor<TaxDataEntity>().New();
                            using (EntityTransactionScope scope = new EntityTransactionScope())
                            {
                                // guidListOut is overwritten per node, so after the loop it holds
                                // the Guid of the last case written.
                                WriteSingleTaxDataCaseToDb(taxData, node, ref guidListOut);
                                scope.Complete();
                            }
                        }
                    }

                }
            }

            return removeProtocol;
        }

        #endregion
        #region ExecRemoveSingleTaxDataCase, ExecRemoveTaxDataCases

        /// <summary>
        /// Deletes the tax case with the given Guid and reports problems through errCode and
        /// errorText instead of throwing.
        /// </summary>
        public void ExecRemoveSingleTaxDataCase(string guid, ref ErrorCode errCode, ref string errorText)
        {
            // Null or empty input is rejected before any database access.
            if (string.IsNullOrEmpty(guid))
            {
                errCode = ErrorCode.InvalidParameter;
                errorText = String.Format("Es wurde kein zu löschender Datensatz benannt.");
                return;
            }
            
            EntityAccessor<TaxDataEntity> taxDataAccessor;

            try
            {
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    taxDataAccessor = new EntityAccessor<TaxDataEntity>();

                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        EntityQuery dataQuery = new EntityQuery();
                        dataQuery.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);

                        TaxDataEntity taxData;

                        // A Guid with no stored case is not treated as an error; the transaction
                        // is still completed.
                        if (taxDataAccessor.TryLoadEntity(dataQuery, out taxData))
                            taxDataAccessor.Delete(taxData);
                        
                        scope.Complete();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during the delete is turned into WriteAccessFailed with a message
                // naming the Guid.
                errCode = ErrorCode.WriteAccessFailed;
                errorText = String.Format("Der Steuerdatensatz mit der ID {0} konnte nicht gelöscht werden. ", guid);
            }
        }

        /// <summary>
        /// Deletes the tax cases of the given type sent in startFromYear or earlier, by passing the
        /// year and the type's string form to RemoveTaxCases.RemoveTaxCasesCommand.
        /// </summary>
        public void ExecRemoveTaxDataCases(
            int startFromYear,
            TaxType taxType)
        {
            try
            {
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    RemoveTaxCases.RemoveTaxCasesCommand(startFromYear, GetTaxTypeAsString(taxType));
                }
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes into the ElsterException
                // message.
                throw new ElsterException(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Die Steuerdatenfälle vom Type {0}, die im Jahr {1} oder früher versendet wurden, konnten nicht gelöscht werden. Ursache: {2}!",
                        taxType.ToString(),
                        startFromYear,
                        ex.ToString()), 
                    -2147220986);
            }
        }

        #endregion
        #region ExecNumberOfLogeTaxCases

        /// <summary>
        /// Returns how many Lohnsteuer cases were sent in the given year or earlier, or -1 when no
        /// count entity is returned.
        /// </summary>
        public int ExecNumberOfLogeTaxCases(int beginWithYearAndOlder)
        {
            try
            {
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    TaxDataCount anzahl = TaxDataCount.LoadEntityLogeTaxDataCountBeginWithYearAndOlder(beginWithYearAndOlder);
                    // Returning -1 for a null result lets callers tell "no answer" apart from a
                    // real count of zero.
                    return anzahl == null ? -1 : anzahl.Anzahl;

                }
            }
            catch (Exception ex)
            {
                throw new ElsterException(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Die Lohn-Steuerdatenfälle, die im Jahr {0} oder früher versendet wurden, konnten nicht ermittelt werden. Ursache: {1}!",
                        beginWithYearAndOlder,
                        ex.ToString()),
                    -2147220986);
            }
        }

        #endregion
        #region ExecSetScaleOption

        /// <summary>
        /// Changes the scale option in the stored general configuration: resetOption replaces the
        /// value, otherwise the option is added to a "|"-separated list.
        /// </summary>
        public void ExecSetScaleOption(ScaleOption scaleOption, bool resetOption,
                                ref ErrorCode errCode, ref string errorText)
        {
            CheckIfObjectIsDisposed();

            try
            {
                // read current general configuration from dababase
                string xmlConfig = string.Empty;
                // The current configuration is read and saved back whole, so all other settings
                // are carried over unchanged.
                this.ReadConfigData(ref xmlConfig);

                // add xml declaration if missing
                xmlConfig = XmlUtils.SetUtf8Declaration(xmlConfig);

                // create document from configuration string
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlConfig);


                // update Schalter node in configuration
                XmlNode nodeZentrale = doc.SelectSingleNode(@"//" + ElsdatZentrale);
                // If Zentrale, Konfiguration or the scale option node is missing, the document is
                // saved back without any change.
                if(nodeZentrale != null)
                {
                    XmlNode nodeKonfiguration = nodeZentrale.SelectSingleNode(ElsdatKonfiguration);
                    if(nodeKonfiguration != null)
                    {
                        XmlNode nodeScaleOption = nodeKonfiguration.SelectSingleNode(ElsdatScaleOption);

                        if(nodeScaleOption != null)
                        {
                            if(resetOption)
                            {
                                // In reset mode NoOption clears the value, while an unknown enum
                                // value leaves it untouched.
                                switch(scaleOption)
                                {
                                    case ScaleOption.Single: nodeScaleOption.InnerText = ScaleOptionSingle; break;
                                    case ScaleOption.Config: nodeScaleOption.InnerText = ScaleOptionConfig; break;
                                    case ScaleOption.NoOption: nodeScaleOption.InnerText = string.Empty; break;
                                    default: break;
                                }
                            }
                            else
                            {
                                // get existing scale options
                                string existingOptions = nodeScaleOption.InnerText;

                                // add scaleOption
                                string addOption = string.Empty;
                                // In add mode NoOption and unknown values add nothing, so the
                                // existing list is written back as is.
                                switch(scaleOption)
                                {
                                    case ScaleOption.Single: addOption = ScaleOptionSingle; break;
                                    case ScaleOption.Config: addOption = ScaleOptionConfig; break;
                                    default: break;
                                }

                                // Example: existing ScaleOptionSingle plus Config gives
                                // ScaleOptionSingle + "|" + ScaleOptionConfig; Contains is a
                                // substring test, so an option already present is not added twice.
                                if((addOption != string.Empty) && (existingOptions.Contains(addOption) == false))
                                {
                                    if(existingOptions != string.Empty)
                                    {
                                        existingOptions += "|";
                                    }
                                    existingOptions += addOption;
                                }
                                nodeScaleOption.InnerText = existingOptions;
                            }
                        }
                    }
                }

                // save in database
                this.AddChgConfigData(doc.InnerXml);
            }
            catch(Exception e)
            {
                // The ref values are set before throwing, so a caller that catches the exception
                // still sees them.
                errCode = ErrorCode.WriteAccessFailed;
                errorText = "Die Generaltabelle der Elster Datenbank konnte nicht geändert werden.";

                throw new ElsterException(String.Format("Database general table write access failed: {0}", e.Message), -2147220985);
            }
        }
        #endregion
        #region AddChgConfigData

        /// <summary>
        /// Writes the Zentrale part of a configuration XML into the general table; returns false
        /// only for an empty string, and true even when no Zentrale node is found.
        /// </summary>
        private bool AddChgConfigData(string xmlConfigIn)
        {
            if (xmlConfigIn == "")
            {
                return false;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlConfigIn);

                // First tries Zentrale as a child of the document, i.e. as the root element, then
                // searches the whole document for it.
                XmlNode node = doc.SelectSingleNode(ElsdatZentrale);
                if (node == null)
                {
                    node = doc.SelectSingleNode(@"//" + ElsdatZentrale);
                }
                

                if (node != null)
                {
                    // Both cleanup calls run before the database write and only when a Zentrale
                    // node was found.
                    this.CleanupSendCasesGuidList();
                    this.CleanupGeneralList();

                    using (new EntityContextScope(SqLiteEntityContext))
                    {
                        EntityAccessor<GeneralEntity> generalAccessor = new EntityAccessor<GeneralEntity>();
                        EntityAccessor<SendCasesEntity> sendCasesAccessor = new EntityAccessor<SendCasesEntity>();
                        EntityAccessor<CertificatesEntity> certificatesAccessor = new EntityAccessor<CertificatesEntity>();

                        // The general rows are loaded before the transaction starts so the count
                        // below can be checked.
                        IList<GeneralEntity> generalData = generalAccessor.LoadEntities();
                        using (EntityTransactionScope scope = new EntityTransactionScope())
                        {
                            GeneralEntity generalEntity;

                            // Exactly one stored row is updated in place; with zero rows, or more
                            // than one, a new entity is created instead.
                            if(generalData.Count == 1)
                            {
                                // there already exists an entry in the SQLite database
                                generalEntity = generalData[0];
                            }
                            else
                            {
                                generalEntity = generalAccessor.New();
                            }

                            // Send cases and certificates are written through their own accessors
                            // within the same transaction as the general row.
                            WriteConfigDataToDb(generalEntity, sendCasesAccessor, certificatesAccessor, node);
                        
                            scope.Complete();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, malformed XML included, is reported as illegal configuration data
                // carrying the inner message.
                throw new ElsterException(String.Format("Illegal configuration data: {0}!", ex.Message), 
                    -2147220988);
            }

            return true;
        }
        
        #endregion

        #region Write single tax data case

        /// <summary>
        /// Fills one TaxDataEntity from a Steuerdaten node, returns its Guid in innerGuid, and
        /// derives missing identifying fields from the case data when the Verwaltung block lacks
        /// them.
        /// </summary>
        private void WriteSingleTaxDataCaseToDb(
            TaxDataEntity taxDataEntity, XmlNode node,
            ref string innerGuid)
        {
            string abrechJahr = string.Empty;


            XmlNode guidNode = node.SelectSingleNode(ElsdatGuid);
            // A given Guid is parsed and re-formatted, so brace or upper-case forms are stored in
            // the lower-case hyphenated form; text that is not a Guid throws FormatException, and
            // a missing node gets a fresh Guid.
            innerGuid = guidNode == null ? Guid.NewGuid().ToString() : new Guid(guidNode.InnerText).ToString();

            taxDataEntity.Guid = innerGuid;
            taxDataEntity.Version = ProviderVersion;

            XmlNode nodeVerwaltung = node.SelectSingleNode(ElsdatVerwaltung);

            if (nodeVerwaltung != null)
            {
                XmlAttributeCollection coll = nodeVerwaltung.Attributes;
                if (coll != null)
                {
                    // Creator and the ns1 namespace are copied only when the attributes exist,
                    // otherwise the entity keeps its current values.
                    if (coll.GetNamedItem("creator") != null)
                        taxDataEntity.Creator = coll.GetNamedItem("creator").InnerText;
                    if (coll.GetNamedItem("xmlns:ns1") != null)
                        taxDataEntity.NameSpace1 = coll.GetNamedItem("xmlns:ns1").InnerText;
                }

                XmlNode nodeKonfiguration = nodeVerwaltung.SelectSingleNode(ElsdatKonfiguration);
                if (nodeKonfiguration != null)
                {
                    taxDataEntity.PgmName = GetStringFromChildNode(nodeKonfiguration, "PgmName");
                    taxDataEntity.PgmId = GetStringFromChildNode(nodeKonfiguration, "PgmID");
                    taxDataEntity.AppTitle = GetStringFromChildNode(nodeKonfiguration, "AppTitle");
                    taxDataEntity.RegPath = GetStringFromChildNode(nodeKonfiguration, "RegPath");
                }

                XmlNode nodePara = nodeVerwaltung.SelectSingleNode("Parameter");
                if (nodePara != null)
                {
                    taxDataEntity.Testmerker = GetStringFromChildNode(nodePara, "Testmerker");
                    // The Preview flag passes "N" as the helper's third argument, unlike the "0"
                    // used for the other flags below.
                    taxDataEntity.Preview = Convert.ToBoolean(GetBoolFromChildNode(nodePara, "Preview", "N"));
                    taxDataEntity.TransferTicket = GetStringFromChildNode(nodePara, "TransferTicket");
                }

                XmlNode nodeUnternehmen = nodeVerwaltung.SelectSingleNode(ElsdatLxElsa);
                if (nodeUnternehmen != null)
                {
                    taxDataEntity.FirmaId = GetStringFromChildNode(nodeUnternehmen, "FirmaId");

                    string firmaGuid = GetStringFromChildNode(nodeUnternehmen, "FirmaGuid");

                    // ReserveText1 is set only for a non-blank FirmaGuid, so a blank value does
                    // not overwrite what the entity holds.
                    if(!String.IsNullOrWhiteSpace(firmaGuid))
                    {
                        taxDataEntity.ReserveText1 = firmaGuid;
                    }

                    taxDataEntity.Firma1 = GetStringFromChildNode(nodeUnternehmen, "Firma1");
                    taxDataEntity.Firma2 = GetStringFromChildNode(nodeUnternehmen, "Firma2");
                    taxDataEntity.Strasse = GetStringFromChildNode(nodeUnternehmen, "Strasse");
                    taxDataEntity.Plz = GetStringFromChildNode(nodeUnternehmen, "Plz");
                    taxDataEntity.Ort = GetStringFromChildNode(nodeUnternehmen, "Ort");
                    taxDataEntity.Tel = GetStringFromChildNode(nodeUnternehmen, "Tel");
                    taxDataEntity.Email = GetStringFromChildNode(nodeUnternehmen, "Email");
                    taxDataEntity.Web = GetStringFromChildNode(nodeUnternehmen, "Web");
                    taxDataEntity.FaName = GetStringFromChildNode(nodeUnternehmen, "FaName");
                    taxDataEntity.FaStrasse = GetStringFromChildNode(nodeUnternehmen, "FaStrasse");
                    taxDataEntity.FaPlz = GetStringFromChildNode(nodeUnternehmen, "FaPlz");
                    taxDataEntity.FaOrt = GetStringFromChildNode(nodeUnternehmen, "FaOrt");
                    taxDataEntity.SteuerNr = GetStringFromChildNode(nodeUnternehmen, "SteuerNr");


                    // The helper is given the allowed bounds along with the node name, here 0 to
                    // 15; the month fields below use 1 to 12.
                    taxDataEntity.BundesLand = GetLongFromChildNode(nodeUnternehmen, "BundesLand", 0, 15);
                    taxDataEntity.DatWVonJahr = GetDateFromChildNode(nodeUnternehmen, "DatWVonJahr");
                    taxDataEntity.DatWBisJahr = GetDateFromChildNode(nodeUnternehmen, "DatWBisJahr");
                    taxDataEntity.DatEndElsSend = GetDateFromChildNode(nodeUnternehmen, "DatEndElsA");
                    taxDataEntity.VonMonat = GetLongFromChildNode(nodeUnternehmen, "VonMonat", 1, 12);
                    taxDataEntity.BisMonat = GetLongFromChildNode(nodeUnternehmen, "BisMonat", 1, 12);
                    abrechJahr = GetStringFromChildNode(nodeUnternehmen, "DateAbrech");

                    // abrechJahr is kept in a local as well, because the year derivation further
                    // down reads it.
                    taxDataEntity.ReserveText2 = abrechJahr;
                    taxDataEntity.IsKorrektur = Convert.ToBoolean(
                        GetBoolFromChildNode(nodeUnternehmen, "IsKorrektur", "0"));
                    taxDataEntity.IsKennz39ToSend = Convert.ToBoolean(
                        GetBoolFromChildNode(nodeUnternehmen, "GetKz39", "0"));
                }

                XmlNode nodeTemp = nodeVerwaltung.SelectSingleNode("IF_Vars");
                if (nodeTemp != null)
                {
                    taxDataEntity.DatLiefTransfHead = GetStringFromChildNode(nodeTemp, "DatenLiefTH");
                    taxDataEntity.DatLiefNuDaHead = GetStringFromChildNode(nodeTemp, "DatenLiefNDH");
                    taxDataEntity.DatLiefName = GetStringFromChildNode(nodeTemp, "IFSenderName");
                    taxDataEntity.DatLiefStrasse = GetStringFromChildNode(nodeTemp, "IFSenderStrasse");
                    taxDataEntity.DatLiefPlz = GetStringFromChildNode(nodeTemp, "IFSenderPlz");
                    taxDataEntity.DatLiefOrt = GetStringFromChildNode(nodeTemp, "IFSenderOrt");
                    taxDataEntity.DatLiefTel = GetStringFromChildNode(nodeTemp, "IFSenderTel");
                    taxDataEntity.DatLiefEmail = GetStringFromChildNode(nodeTemp, "IFSenderEmail");
                    // Example: IFZeitraumArt 1 with IFZeitraumWahl 3 stores Zeitraum 43; Art 1
                    // with Wahl 5, or Art 2 with Wahl 3, stores the Wahl unchanged.
                    long zeitraumArt = GetLongFromChildNode(nodeTemp, "IFZeitraumArt", 0, 3);
                    long zeitraumWahl = GetLongFromChildNode(nodeTemp, "IFZeitraumWahl", 0, 54);
                    if ((zeitraumArt == 1) && (zeitraumWahl <= 4) && (zeitraumWahl >= 1))
                    {
                        zeitraumWahl += 40;
                    }
                    taxDataEntity.Zeitraum = zeitraumWahl;
                }

                XmlNode nodeKorbInfo = nodeVerwaltung.SelectSingleNode("KorbInfo");
                if (nodeKorbInfo != null)
                {
                    taxDataEntity.Ident = GetStringFromChildNode(nodeKorbInfo, "Ident");
                    taxDataEntity.Status = GetStringFromChildNode(nodeKorbInfo, "Status");
                    taxDataEntity.SendAfterGuid = GetStringFromChildNode(nodeKorbInfo, "SendAfter");
                    taxDataEntity.DateSupplied = GetDateFromChildNode(nodeKorbInfo, "DateSupplied");
                    taxDataEntity.DateDelivered = GetDateFromChildNode(nodeKorbInfo, "DateDelivered");
                    taxDataEntity.UserIdAuthor = GetStringFromChildNode(nodeKorbInfo, "UserIDAuthor");
                    taxDataEntity.UserIdSender = GetStringFromChildNode(nodeKorbInfo, "UserIDSender");
                    taxDataEntity.Printform = GetStringFromChildNode(nodeKonfiguration, "Materialnummer");
                    taxDataEntity.IsProducerTest = Convert.ToBoolean(GetBoolFromChildNode(nodeKorbInfo, "ProducerTest", "0"));
                    taxDataEntity.IsTest = Convert.ToBoolean(GetBoolFromChildNode(nodeKorbInfo, "Test", "0"));
                    taxDataEntity.IsRepetition = Convert.ToBoolean(GetBoolFromChildNode(nodeKorbInfo, "Repetition", "0"));
                    taxDataEntity.IsCorrection = Convert.ToBoolean(GetBoolFromChildNode(nodeKorbInfo, "Correction", "0"));
                    taxDataEntity.IsToAssignAsSended = Convert.ToBoolean(GetBoolFromChildNode(nodeKorbInfo, "IndicateAsSended", "0"));
                    taxDataEntity.IsTransferRefund = Convert.ToBoolean(
                        GetBoolFromChildNode(nodeKorbInfo, "TransferRefund", "0"));
                    taxDataEntity.IsRecallDebtOrder = Convert.ToBoolean(GetBoolFromChildNode(
                                    nodeKorbInfo, "RecallDirectoryDebitAuth", "0"));
                    taxDataEntity.TaxType = GetStringFromChildNode(nodeKorbInfo, "TaxType");
                    // Year is read with bounds 2000 to 2100 and Code with 1 to 31122100; -1 in
                    // either is treated below as not set.
                    taxDataEntity.Year = GetLongFromChildNode(nodeKorbInfo, "Year", 2000, 2100);
                    taxDataEntity.Code = GetLongFromChildNode(nodeKorbInfo, "Code", 1, 31122100);
                }
            }

            // The identifier fallback runs when the tax type, year, code or Firma1 is missing
            // after reading Verwaltung.
            if (taxDataEntity.TaxType == "" || taxDataEntity.Year == -1 || taxDataEntity.Code == -1 || taxDataEntity.Firma1 == "")
            {
                string strFirma1 = "";
                string strTaxType = "";
                string strFedTaxNr = "";
                string strTaxIdentNr = "";
                int iYear = -1;
                int iCode = -1;
                bool removeProtocol = false;
                bool hasPercent = false;
                bool hasCopy = false;
                try
                {
                    // The last argument is passed as false; the removeProtocol, hasPercent and
                    // hasCopy results are not used here.
                    ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref strFirma1, ref strTaxType,
                                                            ref strFedTaxNr, ref strTaxIdentNr, ref iYear, ref iCode,
                                                            ref removeProtocol, ref hasPercent, ref hasCopy, false);
                }
                catch (ElsterException ex)
                {
                    // ElsterException codes below 5000 are ignored so that any values set before
                    // the throw can still be used; codes of 5000 or more abort the write.
                    if (ex.ErrorCode >= 5000)
                    {
                        throw;
                    }
                }

                // Values are copied only when non-empty, so an empty result never clears a field.
                if (!String.IsNullOrEmpty(strTaxType))
                {
                    taxDataEntity.TaxType = strTaxType;
                }
                if (!String.IsNullOrEmpty(strFedTaxNr))
                {
                    taxDataEntity.FedTaxNr = strFedTaxNr;
                }
                if (!String.IsNullOrEmpty(strTaxIdentNr))
                {
                    taxDataEntity.TaxIdentNr = strTaxIdentNr;
                }

                // look for Lohnsteuer
                if (IsTaxTypeElstam(strTaxType))
                {

                    // For Elstam tax types with an unknown year or a year from 2015 on, the year
                    // comes from abrechJahr when it parses as yyyyMMdd, e.g. "20160131" gives
                    // 2016; "2016" fails to parse and iYear is used, even when it is -1.
                    if (iYear == -1 || (iYear >= 2015))
                    {
                        if (!String.IsNullOrEmpty(abrechJahr))
                        {
                            DateTime dat;
                            taxDataEntity.Year = DateTime.TryParseExact(abrechJahr, "yyyyMMdd",
                                CultureInfo.InvariantCulture, DateTimeStyles.None, out dat)
                                ? dat.Year
                                : iYear;
                        }
                        else if (iYear != -1)
                        {
                            taxDataEntity.Year = iYear;
                        }
                    }
                    else
                    {
                        if (iYear != -1)
                        {
                            taxDataEntity.Year = iYear;
                        }
                    }
                }
                else
                {
                    // For all other types, and Elstam years before 2015, the derived year replaces
                    // the stored one only when one was found.
                    if (iYear != -1)
                    {
                        taxDataEntity.Year = iYear;
                    }
                }
                if (iCode != -1)
                {
                    taxDataEntity.Code = iCode;
                }

                // Firma1 from the fallback is used only when the Verwaltung block gave none.
                if (string.IsNullOrEmpty(taxDataEntity.Firma1) && !String.IsNullOrEmpty(strFirma1))
                {
                    taxDataEntity.Firma1 = strFirma1;
                }
            }
            else if (string.IsNullOrEmpty(taxDataEntity.FedTaxNr) && string.IsNullOrEmpty(taxDataEntity.TaxIdentNr))
            {
                string strTaxType = "";
                string strFedTaxNr = "";
                string strTaxIdentNr = "";
                int iStEntNr = -1;
                int iAusgJahr = -1;
                // If Realdata is not an element here, its child content is wrapped in Realdata
                // tags and parsed as a separate document so the same reader can be used.
                XmlNode nodeAstTaxData = node.SelectSingleNode(ElsdatRealdata);
                XmlDocument tmpAstDoc = new XmlDocument();
                if (nodeAstTaxData == null)
                {
                    tmpAstDoc.LoadXml(WithStartTagBraces(ElsdatRealdata) + GetStringFromChildNode(node, ElsdatRealdata) + WithEndTagBraces(ElsdatRealdata));
                    nodeAstTaxData = tmpAstDoc.SelectSingleNode(ElsdatRealdata);
                }
                if (nodeAstTaxData != null)
                {
                    // Only the two tax numbers are used; tax type, entry number and year from this
                    // call are ignored.
                    GetTaxCaseIdentifierFieldsOfAstData(nodeAstTaxData, ref strTaxType, ref strFedTaxNr,
                      ref strTaxIdentNr, ref iStEntNr, ref iAusgJahr);
                }

                if (!String.IsNullOrEmpty(strFedTaxNr))
                {
                    taxDataEntity.FedTaxNr = strFedTaxNr;
                }
                if (!String.IsNullOrEmpty(strTaxIdentNr))
                {
                    taxDataEntity.TaxIdentNr = strTaxIdentNr;
                }

            }

            // Realdata in Data
            taxDataEntity.Data = GetByteArrayFromChildNode(node, ElsdatRealdata);
            // Result is read with GetByteArrayFromNode, while Data and Employees use
            // GetByteArrayFromChildNode.
            taxDataEntity.Result= GetByteArrayFromNode(node, ElsnodeResult);
            // Employee data is stored only for cases whose tax type equals ElsdatLstb.
            if(taxDataEntity.TaxType == ElsdatLstb)
            {
                taxDataEntity.Employees = GetByteArrayFromChildNode(node, ElsdatEmployees);
            }
        }

        #endregion


        #endregion      
    }
}
