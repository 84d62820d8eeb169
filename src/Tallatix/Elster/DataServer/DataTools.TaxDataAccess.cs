using System;

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;

using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.SqlQuery;
using Lannetra.Components.Elster.DbUtilities;


namespace Tallatix.Elster.DataServer
{
	public partial class DataTools
	{
		/// <summary>
		/// Setzt den Inhalt eines Datenblatt-Feldes aller von der GUID-Liste betroffenen Datenblätter.
		/// </summary>
		/// <param name="guidList">Kommaseparierte GUID-Liste der Datenblätter</param>
		/// <param name="fieldName">Feldname</param>
		/// <param name="value"><code>String</code> das auf das Datenblatt geschrieben wird!</param>
		/// <param name="errCode">Fehlerursache bei ungültigem Feldnamen oder fehlgeschlagenem Schreiben</param>
		/// <param name="errorText">Fehlertext</param>
		public void ExecSetSingleTaxDataField(string guidList, string fieldName, string value, ref ErrorCode errCode, ref string errorText)
		{
			CheckIfObjectIsDisposed();

			switch (fieldName)
			{
				case "Data":
				case StatusTxtProtocol:
				case ElsnodeResult:  
				case ElsdatEmployees:
				case "PdfProtocol":
				case "PdfInfoProtocol":
				case "TransferTicket":
				case "NutzdatenTicket":
				case "FirmaId":
				case "Firma1":
				case "DatLiefName":
				case "DatLiefStrasse":
				case "DatLiefPlz":
				case "DatLiefOrt":
				case "DatLiefTel":
				case "DatLiefEmail":
				case "DatLiefWeb":
				case "DatSendName":
				case "DatSendStrasse":
				case "DatSendPlz":
				case "DatSendOrt":
				case "DatSendTel":
				case "DatSendEmail":
				case "DateSupplied":
				case "SteuerNr":
				case "BundesLand":
				case "VonMonat":
				case "BisMonat":
				case "ReserveFlag1":
				case "HideTaxCase":    // Alternative zu "ReserVeFlag1"
				case "ReserveText1":
				case "ReserveText2":
				case "ReserveText3":
				case "ReserveInt1":
				case "EricReturnCode": // Alternative zu "ReserVeInt1"
				case "ReserveBlob1":
				case "ReserveBlob2":
				case "ReserveBlob3":
				case "SendCaseCertificateCharacteristics": // Alternative zu "ReserveBlob3"
				case "Materialnummer":
					if (String.IsNullOrEmpty(guidList)) { return; }
					// An empty or null GUID list returns with errCode and errorText untouched; an
					// unknown field name never gets this far, it throws below.
					try
					{
						using (new EntityContextScope(SqLiteEntityContext))
						{
							EntityAccessor<TaxDataEntity> taxDataEntityAccessor = new EntityAccessor<TaxDataEntity>();

							// All GUIDs of the list are written in one transaction. An exception
							// on any entry skips Complete, so none of the changes are kept.
							using (EntityTransactionScope s = new EntityTransactionScope())
							{
								// No trimming: "a, b" looks up " b" with a leading space, and that
								// entry is skipped silently. Repeated GUIDs load the same row
								// twice.
								foreach (string guid in guidList.Split(','))
								{
									// SELECT * FROM ElsterAnmeldung WHERE Guid = '...'
									EntityQuery sqlString = new EntityQuery();
									sqlString.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);

									TaxDataEntity taxCase;
									// A GUID without a stored row is skipped without raising an
									// error, so the call can report success with nothing written.
									if (taxDataEntityAccessor.TryLoadEntity(sqlString, out taxCase))
									{ 
										switch (fieldName)
										{
											case "Data":
												// "Data", the protocol, the result, ReserveBlob1 and
												// ReserveBlob3 pass through ReplaceXmlEntities
												// before they are stored as bytes; the employee list
												// and the plain text fields are stored unchanged.
												ReplaceXmlEntities(ref value);
												taxCase.Data = StringUtil.StringToByteArray(value);
												break;
											case StatusTxtProtocol:
												ReplaceXmlEntities(ref value);
												taxCase.Protocol = StringUtil.StringToByteArray(value);
												break;
											case ElsnodeResult:
												ReplaceXmlEntities(ref value);
												taxCase.Result = StringUtil.StringToByteArray(value);
												break;
											case ElsdatEmployees:
												taxCase.Employees = StringUtil.StringToByteArray(value);
												break;
											case "PdfProtocol":
												// For the PDF fields the value is a file path. If
												// the file does not exist, the stored protocol stays
												// as it was and no error is reported.
												if (File.Exists(value))
												{
													taxCase.PdfProtocol = File.ReadAllBytes(value);
												}
												break;
											case "TransferTicket":
												taxCase.TransferTicket = value;
												break;
											case "NutzdatenTicket":
												taxCase.NutzdatenTicket = value;
												break;
											case "FirmaId":
												taxCase.FirmaId = value;
												break;
											case "Firma1":
												taxCase.Firma1 = value;
												break;
											case "DatLiefName":
												taxCase.DatLiefName = value;
												break;
											case "DatLiefStrasse":
												taxCase.DatLiefStrasse = value;
												break;
											case "DatLiefPlz":
												taxCase.DatLiefPlz = value;
												break;
											case "DatLiefOrt":
												taxCase.DatLiefOrt = value;
												break;
											case "DatLiefTel":
												taxCase.DatLiefTel = value;
												break;
											case "DatLiefEmail":
												taxCase.DatLiefEmail = value;
												break;
											case "DatLiefWeb":
												taxCase.DatLiefWeb = value;
												break;
											case "DatSendName":
												taxCase.DatSendName = value;
												break;
											case "DatSendStrasse":
												taxCase.DatSendStrasse = value;
												break;
											case "DatSendPlz":
												taxCase.DatSendPlz = value;
												break;
											case "DatSendOrt":
												taxCase.DatSendOrt = value;
												break;
											case "DatSendTel":
												taxCase.DatSendTel = value;
												break;
											case "DatSendEmail":
												taxCase.DatSendEmail = value;
												break;
											case "DateSupplied":
												taxCase.DateSupplied = XmlUtils.GetDateFromString(value);
												break;
											case "SteuerNr":
												taxCase.SteuerNr = value;
												break;
											case "BundesLand":
												long bundesLand;
												// A failed parse leaves 0, which is inside 0..15, so
												// non-numeric input is stored as 0 and not as -1.
												long.TryParse(value, out bundesLand);
												// Values outside 0..15 are stored as -1, e.g. "16"
												// gives -1 and "7" gives 7.
												if (bundesLand < 0 || bundesLand > 15) { bundesLand = -1; }
												taxCase.BundesLand = bundesLand;
												break;
											case "VonMonat":
												long vonMonat;
												// Unlike BundesLand, a failed parse gives 0, which
												// is outside 1..12, so non-numeric input ends up as
												// -1. Example: "13" gives -1, "3" gives 3.
												long.TryParse(value, out vonMonat);
												if (vonMonat < 1 || vonMonat > 12) { vonMonat = -1; }
												taxCase.VonMonat = vonMonat;
												break;
											case "BisMonat":
												long bisMonat;
												long.TryParse(value, out bisMonat);
												if (bisMonat < 1 || bisMonat > 12) { bisMonat = -1; }
												taxCase.BisMonat = bisMonat;
												break;
											case "HideTaxCase":
											case "ReserveFlag1":
												// Only the exact string "1" sets the flag; "true", "
												// 1" or "01" all clear it.
												taxCase.ReserveFlag1 = (value == "1");
												break;
											case "ReserveText1":
												taxCase.ReserveText1 = value;
												break;
											case "ReserveText2":
												taxCase.ReserveText2 = value;
												break;
											case "ReserveText3":
												taxCase.ReserveText3 = value;
												break;
											case "EricReturnCode":
											case "ReserveInt1":
												// Convert.ToInt32 throws on text that is not an
												// integer or overflows Int32. The catch block turns
												// that into WriteAccessFailed, and the whole
												// transaction is dropped. A null value gives 0.
												taxCase.ReserveInt1 = (long)Convert.ToInt32(value, CultureInfo.InvariantCulture);
												break;
											case "ReserveBlob1":
												ReplaceXmlEntities(ref value);
												taxCase.ReserveBlob1 = StringUtil.StringToByteArray(value);
												break;
											case "ReserveBlob2":
											// "PdfInfoProtocol" writes into ReserveBlob2 and not
											// into PdfProtocol.
											case "PdfInfoProtocol":
												if (File.Exists(value))
												{
													taxCase.ReserveBlob2 = File.ReadAllBytes(value);
												}
												// Ist das PDF-Protokoll leer, wird der Inhalt von "ReserveBlob2" übernommen.
												if (StringUtil.ByteArrayToString(taxCase.PdfProtocol).Length < 3)
												{
													taxCase.PdfProtocol = taxCase.ReserveBlob2;
												}
												break;
											case "ReserveBlob3":
											case "SendCaseCertificateCharacteristics":
												ReplaceXmlEntities(ref value);
												taxCase.ReserveBlob3 = StringUtil.StringToByteArray(value);
												break;
											case "Materialnummer":
												// "Materialnummer" is stored in the Printform
												// column.
												taxCase.Printform = value;
												break;
											default:
												errCode = ErrorCode.InvalidParameter;
												errorText = string.Format("Das Schreiben des Feldes mit dem Namen '{0}' ist nicht implementiert. ", fieldName);
												break;
										}
									}
								}

								// Reached only when every entry was handled without an exception.
								// The inner default case sets errCode but does not throw, so that
								// transaction is still completed.
								s.Complete();
							}
						}
					}
					catch (Exception ex)
					{
						errCode = ErrorCode.WriteAccessFailed;
						errorText = string.Format("Der Feldinhalt konnte nicht geschrieben werden. Ursache: {0}", ex.Message);
					}
					return;
				default:
					// Unlisted field names throw before any data is touched, instead of only
					// setting errCode.
					throw new ElsterException(string.Format("Writing of a field with this name is not implemented!"),
						(int)ErrorCode.InvalidParameter);
			}
		}

		/// <summary>
		/// Liest die GUIDs aus der XML-Liste aus und setzt sie als Liste der an den Server zu schickenden Steuerdatensätze.
		/// </summary>
		/// <param name="guidList">
		/// String in XML-Form mit einer Liste von GUIDs,
		/// die zur Kennzeichnung derjenigen Steuerdatensätze dienen,
		/// die an den Server geschickt werden sollen.
		/// </param>
		/// <example>
		/// <code>
		/// <![CDATA[
		/// <Guids>
		///   <GUID>439CA88EC46C4A70B1DD5691555237F1</GUID>
		///   <GUID>7913FCDAF542498796DD0275DDAA5A10</GUID>
		/// </Guids>
		/// ]]>
		/// </code>
		/// </example>
		public void ExecSetListOfSendCases(string guidList)
		{
			CheckIfObjectIsDisposed();

			// The previous list of send cases is cleared first, so each call replaces the list and
			// does not append to it.
			CleanupSendCasesGuidList();
			// Collects the text of every GUID element into a comma-separated string. For the
			// example above the result is
			// "439CA88EC46C4A70B1DD5691555237F1,7913FCDAF542498796DD0275DDAA5A10".
			string guidListCs = XmlUtils.BuildCsListFromXmlString(guidList, "//GUID", ",");
			AddGuidListToSendCases(guidListCs);
		}

		/// <summary>
		/// Methode, um XML-Daten aus der Datenbank zu lesen.
		/// <h3>Protokoll-Definition: ExecGetData</h3>
		/// </summary>
		/// <param name="action">die Art der XML-Daten: Konfigurationsdaten, Steuerdaten, Status oder Abfrage</param>
		/// <param name="guidListIn">nur bei Steuerdaten: die GUIDs der Steuerdaten</param>
		/// <param name="tagList">die Abfrage im Falle von ActionGetDataByQuery</param>
		/// <param name="xmlDataOut">Antwort der Datenbank</param>
		public void ExecGetData(DataProviderActionType action, string guidListIn, string tagList, ref string xmlDataOut)
		{
			CheckIfObjectIsDisposed();

			bool readAccessOk = false;

			// Cleared up front, so the caller gets an empty string whenever a parameter check
			// fails and no read takes place.
			xmlDataOut = "";

			// Relies on the enum order: every value from ActionGetDataFromConfig to
			// ActionGetDataByQuery is accepted, and anything outside that range throws.
			if ((action >= DataProviderActionType.ActionGetDataFromConfig) && (action <= DataProviderActionType.ActionGetDataByQuery))
			{
				// GUIDs im Falle von GetData nur bei ActionGetDataFromTaxData.
				if (action == DataProviderActionType.ActionGetDataFromConfig)
				    { guidListIn = ""; }
				else
				if (0 == string.Compare(guidListIn, "wildcard", true))
				    { guidListIn = "*"; }

				// If any check fails, the method returns with an empty xmlDataOut and without an
				// exception.
				if (IsParamGuidOk(DataProviderMethodCode.MethodGetData, action, guidListIn))
					if (IsParamTagOk(DataProviderMethodCode.MethodGetData, action, tagList))
						if (IsParamXmlDataOk(DataProviderMethodCode.MethodGetData, action, xmlDataOut))
							readAccessOk = true;
			}
			else
			{
				throw new ElsterException("Illegal Action Value!", (int)ErrorCode.InvalidParameter);
			}

			if (readAccessOk)
			{ 
				try
				{
					string xmlData = "";
					switch (action)
					{
						case DataProviderActionType.ActionGetDataFromConfig:
							ReadConfigData(ref xmlData);
							WrapWithXmlConfigPrefix(xmlData, ElsdatElsterDaten, out xmlDataOut, true);
							break;
                        case DataProviderActionType.ActionGetDataFromTaxData:
							ReadTaxData(guidListIn, ref xmlData);
							// With no matching tax data, xmlDataOut stays empty.
							if (!String.IsNullOrEmpty(xmlData))		
							{ 
								// Wrapped twice: first in the tax data element, then the result is
								// wrapped again with an empty tag name and the final flag set.
								WrapWithXmlPrefix(xmlData, ElsdatSteuerdaten, out xmlDataOut, false);
								xmlData = xmlDataOut;
								WrapWithXmlPrefix(xmlData, "", out xmlDataOut, true);
							}
							break;
						case DataProviderActionType.ActionGetStatus:
							// Status eines bestimmten Datensatzes wird über ExecGetStatus abgerufen.
							throw new ElsterException("Diese Funktion ist nicht implementiert!", (int)ErrorCode.InvalidParameter);
                        case DataProviderActionType.ActionGetDataByQuery:
                            string queryOut = "";
                            string queryIn = "";
                            if (SplitQLcmd(tagList, ref queryOut, ref queryIn))
                            {
                                // The tag list is passed on empty; only the split parts of the
                                // query are used.
                                tagList = "";
                                ElsterDatenQueryProcess(action, DataAccessMode.Read, tagList, queryOut, queryIn, ref xmlData);
                                WrapWithXmlPrefix(xmlData, "", out xmlDataOut, true); 
                            }
                            else
                            { 
                                 throw new ElsterException("Illegal Tag Format!", (int)ErrorCode.InvalidParameter);
                            }
							break;
					}
				}
				catch (Exception ex)
				{
					xmlDataOut = "";
					// Every failure, including "not implemented" and an illegal tag format, is
					// rethrown here with the ReadAccessFailed code.
					throw new ElsterException(string.Format("Database read access failed: {0}", ex.Message),
						(int)ErrorCode.ReadAccessFailed);
				}
			}
		}

		/// <summary>
		/// Liefert eine Liste mit den wichtigsten Feldern aller Steuerdatensätze.
		/// </summary>
		/// <returns>
		/// List(Of ProminentTaxDataFieldsQueryEntity): Entity-Objekte mit den wichtigsten Feldern der Datensätze.
		/// </returns>
		public IList<ProminentTaxDataFieldsQueryEntity> ExecGetProminentDataFieldList()
		{
			CheckIfObjectIsDisposed();

			// The entity context is held only while the list is loaded inside this scope.
			using (new EntityContextScope(SqLiteEntityContext))
			{
				return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFields();
			}
		}

		/// <summary>
		/// Liefert eine Liste der Steuerdatensätze aller Sendefälle im Postausgang.
		/// </summary>
		/// <returns>
		/// IEnumerable(Of ProminentTaxDataFieldsQueryEntity): Entity-Objekte mit den wichtigsten Feldern der Datensätze.
		/// </returns>
		public IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentOutboxDataFieldList()
		{
			CheckIfObjectIsDisposed();

			using (new EntityContextScope(SqLiteEntityContext))
			{
				// An IEnumerable is returned from inside the scope. Whether it is already loaded
				// when the scope closes depends on the method called here.
				return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForOutbox();
			}
		}

		/// <summary>
		/// Liefert eine Liste der Steuerdatensätze aller vergangenen Sendefälle (Historie).
		/// </summary>
		/// <returns>
		/// IEnumerable(Of ProminentTaxDataFieldsQueryEntity): Entity-Objekte mit den wichtigsten Feldern der Datensätze.
		/// </returns>
		public IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldList()
		{
			CheckIfObjectIsDisposed();

			using (new EntityContextScope(SqLiteEntityContext))
			{
				return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistory();
			}
		}

		/// <summary>
		/// Liefert eine Liste der Steuerdatensätze aller vergangenen Sendefälle (Historie) innerhalb eines Zeitintervalls.
		/// </summary>
		/// <param name="startTime">Beginn des Zeitintervalls</param>
		/// <param name="endTime">Ende des Zeitintervalls</param>
		/// <returns>
		/// IEnumerable(Of ProminentTaxDataFieldsQueryEntity): Entity-Objekte mit den wichtigsten Feldern der Datensätze.
		/// </returns>
		public IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldListForTimeSpan(DateTime startTime, DateTime endTime)
		{
			CheckIfObjectIsDisposed();

			using (new EntityContextScope(SqLiteEntityContext))
			{
				return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndTimeSpan(startTime, endTime);
			}
		}

		/// <summary>
		/// Liefert eine Liste der Steuerdatensätze aller vergangenen Sendefälle (Historie) innerhalb eines Jahresintervalls.
		/// </summary>
		/// <param name="startYear">Das Startjahr des Intervalls</param>
		/// <param name="endYear">Das Endjahr des Intervalls</param>
		/// <returns>
		/// IEnumerable(Of ProminentTaxDataFieldsQueryEntity): Entity-Objekte mit den wichtigsten Feldern der Datensätze.
		/// </returns>
		public IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldListForYearSpan(int startYear, int endYear)
		{
			CheckIfObjectIsDisposed();

			using (new EntityContextScope(SqLiteEntityContext))
			{
				return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndYearSpan(startYear, endYear);
			}
		}

		/// <summary>
		/// Liest einen Steuerdatensatz über seine wichtigsten Eigenschaften.
		/// </summary>
		/// <param name="taxType">Der Steuerfalltyp als Enumerationstyp.</param>
		/// <param name="year">Das Anmeldungsjahr</param>
		/// <param name="code">Der Identifikationscode der Anmeldung</param>
		/// <param name="fedTaxNr">Die bundesweit gültige Steuernummer.</param>
		/// <param name="taxIdentNr">Die Steueridentifikationsnummer.</param>
		/// <param name="xmlData">Die Daten des Steuerdatensatzes.</param>
		/// <param name="xmlProtocol">Das Protokoll des Steuerdatensatzes.</param>
		public void ExecGetTaxCase(TaxType taxType, int year, int code, string fedTaxNr, string taxIdentNr, out string xmlData, out string xmlProtocol)
		{			 
			CheckIfObjectIsDisposed();

			xmlData = "";
			xmlProtocol = "";

			string guid;
			// No check on the result: an unknown case leads to lookups with whatever GUID comes
			// back.
			ExecGetTaxCaseGuidFromDistinctIdentifiers(taxType, year, code, fedTaxNr, taxIdentNr, out guid);

			ExecGetField(guid, "Data", ref xmlData);
			ExecGetField(guid, StatusTxtProtocol, ref xmlProtocol);

			// Protokoll einer Lohnsteuerbescheinigung in das aktuelle Format überführen
			if (taxType == TaxType.LstB)
			{
				// Only protocols of a LstB filing are converted to the current format; other
				// filing types are returned as stored.
				xmlProtocol = LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(xmlProtocol);
			}

		}

		/// <summary>
		/// Ruft den Status des einer GUID zugeordneten Steuerdatensatzes ab.
		/// </summary>
		/// <param name="guid">Die GUID der Steuerdaten.</param>
		/// <param name="status">Status als Enumerationstyp (<see cref="Tallatix.Elster.DataServer.StatusIDs"/>) </param>
		/// <param name="value">Der Inhalt der Tabellenspalte "Status" als Literal</param>
		/// <remarks>
		/// Diese Information wird in der Liste als Status angezeigt.
		/// </remarks>
		public void ExecGetStatus(string guid, ref StatusIDs status, ref string value)
		{
			CheckIfObjectIsDisposed();
			value = "";

			// "SELECT Status FROM ElsterAnmeldung where Guid = '" & valueIn & "'"
			using (new EntityContextScope(SqLiteEntityContext))
			{
				var taxDataQueryEntityAccessor = new QueryEntityAccessor<StatusQueryEntity>();
				var parameters = new SqlParameterCollection();
				parameters.Add(new SqlParameter(StatusQueryEntity.Parameters.GUID, guid));

				StatusQueryEntity entity;
				if (taxDataQueryEntityAccessor.TryLoadEntity(parameters, StatusQueryEntity.Selects.SelectStatus, out entity))
				{
					value = entity.Status;
				}
			}

			// A GUID that is not found leaves value empty, and that empty value is what gets
			// mapped to an enum status here.
			status = GetStatusEnum(value);
			// Manuell gesetzte Status werden auf den regulären Status abgebildet.
			if (status == StatusIDs.ManuallyAccepted)     { status = StatusIDs.Accepted; }
			if (status == StatusIDs.ManuallyRejected)     { status = StatusIDs.Rejected; }
		}

		/// <summary>
		/// Ruft Status, Steuerfallart und GUID des einer Übertragungsquittung zugeordneten Steuerdatensatzes ab.
		/// </summary>
		/// <param name="transferTicket">Die ID der Übertragungsquittung.</param>
		/// <param name="status">Status als Enumerationstyp</param>
		/// <param name="statusText">Status als wörtlicher Begriff</param>
		/// <param name="taxType">Steuerfallart als Enumerationstyp</param>
		/// <param name="taxTypeText">Steuerfallart als Literal</param>
		/// <param name="guid">Guid als Hexadecimal-Wert</param>
		public void ExecGetStatusTaxTypeGuidFromTransferTicket(string transferTicket, out StatusIDs status, out string statusText, out TaxType taxType, out string taxTypeText, out string guid)
		{
			CheckIfObjectIsDisposed();
			statusText = "";
			// These defaults are what the caller gets back when no filing has this transfer
			// ticket.
			status = StatusIDs.Default;
			taxTypeText = "";
			taxType = TaxType.Default;
			guid = "";

			// Status, TaxType und Guid zur Übertragungsquittung aus ElsterAnmeldung lesen
			using (new EntityContextScope(SqLiteEntityContext))
			{
				var taxDataQueryEntityAccessor = new QueryEntityAccessor<StatusTaxTypeGuidQueryEntityWithTransferTicket>();
				var parameters = new SqlParameterCollection();
				parameters.Add(new SqlParameter(StatusTaxTypeGuidQueryEntityWithTransferTicket.Parameters.TRANSFERTICKET, transferTicket));

				StatusTaxTypeGuidQueryEntityWithTransferTicket entity;
				if (taxDataQueryEntityAccessor.TryLoadEntity(parameters, StatusTaxTypeGuidQueryEntityWithTransferTicket.Selects.SelectStatusTaxTypeGuidWithTransferTicket, out entity))
				{
					statusText = entity.Status;
					// Unlike ExecGetStatus, manually set states are passed on here without being
					// mapped.
					status = GetStatusEnum(statusText);
					taxTypeText = entity.TaxType;
					taxType = GetTaxTypeFromTaxTypeString(taxTypeText);
					guid = entity.Guid;
				}
			}
		}

		/// <summary>
		/// Ruft den Wert des Feldes "Result" aus der Tabelle ElsterAnmeldung ab. Solange noch keine Rückmeldung
		/// zum Steuerfall vorliegt, ist das Feld leer.
		/// </summary>
		/// <param name="guid">Steuerfall-Identifikationsmerkmal GUID</param>
		/// <param name="creator">Die Art des erstellenden Produktes</param>
		/// <param name="logType">Die Art des Protokolls</param>
		/// <param name="value">Der Wert des Feldes "Result" in Form einer Zeichenkette.</param>
		public void ExecGetResultEntry(string guid, string creator, string logType, ref string value)
		{
			CheckIfObjectIsDisposed();
			// The creator and logType parameters are not used. The result is empty while no answer
			// exists yet or the GUID is not found.
			value = "";

			// "SELECT Result FROM ElsterAnmeldung where Guid = '" & valueIn & "'"
			using (new EntityContextScope(SqLiteEntityContext))
			{
				var taxDataQueryEntityAccessor = new QueryEntityAccessor<TaxDataQueryEntity>();
				var parameters = new SqlParameterCollection();
				parameters.Add(new SqlParameter(TaxDataQueryEntity.Parameters.GUID, guid));

				TaxDataQueryEntity entity;
				if (taxDataQueryEntityAccessor.TryLoadEntity(parameters, TaxDataQueryEntity.Selects.Default, out entity))
				{
					value = StringUtil.ByteArrayToString(entity.Result);
				}
			}
		}


		/// <summary>
		/// Ruft den Steuerfalltyp (TaxType) aus der Tabelle ElsterAnmeldung für eine Guid ab.
		/// </summary>
		/// <param name="guid">Steuerfall-Identifikationsmerkmal Guid</param>
		/// <param name="taxType">Der Steuerfalltyp als Enumerationstyp</param>
		/// <param name="value">Der Steuerfalltyp als Literal</param>
		public void ExecGetTaxType(string guid, ref TaxType taxType, ref string value)
		{
			CheckIfObjectIsDisposed();
			value = "";

			// "SELECT TaxType FROM ElsterAnmeldung where Guid = '" & valueIn & "'"
			using (new EntityContextScope(SqLiteEntityContext))
			{
				var taxDataQueryEntityAccessor = new QueryEntityAccessor<TaxTypeQueryEntity>();
				var parameters = new SqlParameterCollection();
				parameters.Add(new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, guid));

				TaxTypeQueryEntity entity;
				if (taxDataQueryEntityAccessor.TryLoadEntity(parameters, TaxTypeQueryEntity.Selects.SelectTaxType, out entity))
				{
					value = entity.TaxType;
				}
			}

			// A GUID that is not found gives TaxType.Default.
			taxType = GetTaxTypeFromTaxTypeString(value);
	}


		/// <summary>
		/// Ermittelt für einen Steuerdatensatz anhand der Identifikationsfelder des XML-Knotens &lt;TaxData&gt; seine Art (TaxType).
		/// </summary>
		/// <param name="taxData">Der XML-Knoten mit den Steuerdaten</param>
		/// <param name="taxType">Steuerfallangabe als Enumerationstyp</param>
		/// <param name="sTaxType">Steuerfallangabe als Literal</param>
		public void ExecGetTaxTypeFromTaxDataNode(XmlNode taxData, ref TaxType taxType, ref string sTaxType)
		{
			CheckIfObjectIsDisposed();

			string taxNr            = "";
			string taxNrType        = "";
			string identifier       = "";
			int    year             = -1;
			int    code             = -1;
			bool   commentAvailable = false;
			bool   relatedCase      = false;
			bool   replaceCase      = false;


			try
			{
				ExecGetTaxCaseIdentifierFieldsOfTaxData(taxData, ref taxNr, ref sTaxType, ref taxNrType, ref identifier,
					ref year, ref code, ref commentAvailable, ref relatedCase, ref replaceCase, true);

				taxType = GetTaxTypeFromTaxTypeString(sTaxType);
			}
			catch (ElsterException)
			{
				// The filing type is still set from whatever sTaxType holds before the
				// ElsterException is passed on. Other exception types leave taxType unchanged.
				taxType = GetTaxTypeFromTaxTypeString(sTaxType);
				throw;
			}

			
		}

		/// <summary>
		/// Wandelt den Steuerfalltyp als Literal in den Enumerationstyp um.
		/// </summary>
		/// <param name="taxType">Der Steuerfalltyp als Literal</param>
		/// <returns>Der Steuerfalltyp als Enumerationstyp; bei unbekanntem oder leerem Literal <c>TaxType.Default</c></returns>
		public static TaxType GetTaxTypeFromTaxTypeString(string taxType)
		{
			// Null and empty both map to Default without reaching the switch. Matching is exact
			// and case-sensitive.
			if (String.IsNullOrEmpty(taxType)) { return TaxType.Default; }

			switch (taxType)
			{
				case ElsdatUstva:            return TaxType.UstVa;
				case ElsdatLsta:             return TaxType.LstA;
				case ElsdatLstb:             return TaxType.LstB;
				case ElsdatUstdv:            return TaxType.UstDv;
				case ElsdatEste:             return TaxType.EstE;
				case ElsdatZm:               return TaxType.Zm;
				case ElsdatEbilanz:          return TaxType.Ebilanz;
				case ElsdatEueR:             return TaxType.EueR;
				case ElsdatElstamAn:         return TaxType.ElstamAn;
				case ElsdatElstamAb:         return TaxType.ElstamAb;
				case ElsdatElstamUm:         return TaxType.ElstamUm;
				case ElsdatElstamAenListAbh: return TaxType.ElstamAenListAbh;
				case ElsdatUstE:             return TaxType.UstE;
				default:                     return TaxType.Default;
			}
		}

  }

}
