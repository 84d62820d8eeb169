/*
 * Decides whether a tax case about to be sent clashes with one already sent, and reads from a
 * case's XML the identifying fields (type, tax number, year, period, basket flags) that this
 * decision needs. IsTaxCaseDuplex first calls ExecGetTaxCaseIdentifierFieldsOfTaxData, which tries
 * several parsers in a fixed order until one yields a tax type. It then queries the database for a
 * case with the same identifiers. If one exists, the status of each matching case decides the
 * error; if none exists, ZM and UStVA are probed for overlapping periods through
 * GetReturnStateOfOverlappingTimeSpans. Results go back through ref parameters, together with a
 * bool that says whether sending must be stopped.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterInterfaces.V2;
using ElsterOptions = Lannetra.Components.ElsterUtilities.Options;
using Valvavel.Core.Persistence;
using VALVAVEL.Core.Diagnostics;
using Lannetra.Components.Elster.DbUtilities;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// Generelle Funktionen für den DataServer
	/// </summary>
	public partial class DataTools
	{
		/// <summary>
		/// Returns true when sending the case in node must be stopped, and then fills err,
		/// errorTitle, errorText and errorDetails; even on false an overlap check may overwrite
		/// these with NoError and empty strings. Period codes follow the code's own markers: 1–12
		/// months, 41–44 quarters, 51–54 double months, 19 the year.
		/// </summary>
		private bool IsTaxCaseDuplex(XmlNode node, ref ErrorCode err, ref string errorTitle, ref string errorText, ref string errorDetails)
		{
			// Year and period start at -1; if no parser finds them, they go into the query as
			// "-1".
			bool badStatus = false;
			string taxType = "";
			string firma1 = "";
			string taxNr = "";
			string taxId = "";
			int year = -1;
			int period = -1;
			bool isTest = false;
			bool isRepetition = false;
			bool isCorrection = false;

			try
			{
				try
				{
					// The last argument is false, so the year lock is not checked here.
					ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref firma1, ref taxType, ref taxNr, ref taxId, ref year, ref period, ref isTest, ref isRepetition, ref isCorrection, false);
				}
				catch (ElsterException ela)
				{
						// Errors below 5000 from the identifier read are swallowed, and the check
						// goes on with whatever fields were filled before the failure; codes at or
						// above 5000 are rethrown, but the outer handler below rewraps them.
						if ( ela.ErrorCode >= 5000 )
							throw;
					}


				// Test and repetition sends skip every check and return false.
				if(!isTest && !isRepetition)
				{
					QueryEntityAccessor<TaxDataDuplexQueryEntity> queryAcc = new QueryEntityAccessor<TaxDataDuplexQueryEntity>();
					SqlParameterCollection paramColl = new SqlParameterCollection();
					paramColl.Add(new SqlParameter(TaxDataDuplexQueryEntity.Parameters.TAXTYPE, taxType));
					paramColl.Add(new SqlParameter(TaxDataDuplexQueryEntity.Parameters.FEDTAXNR, taxNr));
					paramColl.Add(new SqlParameter(TaxDataDuplexQueryEntity.Parameters.CODE, period.ToString()));
					paramColl.Add(new SqlParameter(TaxDataDuplexQueryEntity.Parameters.YEAR, year.ToString()));
					// Any row for the same tax type, tax number, period and year counts as an
					// existing case; the status checks below then decide whether it blocks.
					var distinctFields = queryAcc.LoadEntities(paramColl, TaxDataDuplexQueryEntity.Selects.SelectDuplex);
					if ( distinctFields.Count > 0 )
					{
						string guids;
						ExecGetTaxCaseGuidFromDistinctIdentifiers(GetTaxTypeFromTaxTypeString(taxType), year, period, taxNr, taxId, out guids);

						// guids is a comma-separated list, and each entry has its status looked up
						// on its own.
						string[] guidList = guids.Split(',');

						StatusIDs status = StatusIDs.Default;
						string linkFileName = string.Empty;

						// Ordinary sends are blocked by an earlier case that is ready or further
						// along; corrections are blocked only by one that is still ready in the
						// output basket.
						if (!isCorrection)
						{
							switch (taxType)
							{
								// For Lstb a ready or delayed earlier case blocks the send with
								// CorrectionSendedFirst; the text names the period through
								// Naming.GetZeitraum and, for Ready, also names the output basket.
								case ElsdatLstb:
									foreach (string tmpGuid in guidList)
									{
										ExecGetStatus(tmpGuid, ref status, ref linkFileName);
										if (status == StatusIDs.Ready || status == StatusIDs.Delayed)
										{
											errorTitle = string.Format(TimeCheckTitle, "Versanddaten");
											if (status == StatusIDs.Ready)
											{
												errorText = string.Format(DuplexLstbReady,
													Naming.GetZeitraum(GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxType)) ,
													period.ToString(CultureInfo.InvariantCulture), year), GetOutputBasketName());
												errorDetails = string.Format(DuplexLstbReadyDetails, GetOutputBasketName());
											}
											else
											{
												errorText = string.Format(DuplexLstbDelayed,
													Naming.GetZeitraum(GetElsterTaxType( GetTaxTypeFromTaxTypeString (taxType)),
													period.ToString(CultureInfo.InvariantCulture), year));
											}
											err = ErrorCode.CorrectionSendedFirst;
											badStatus = true;
											// The break leaves the guid loop at the first blocking
											// case, so the messages describe that case only.
											break;
										}
									}
									break;
								// For these announcement types an earlier case that is ready or
								// accepted counts as a duplicate (DuplexDataCase).
								case ElsdatLsta:
								case ElsdatUstva:
								case ElsdatUstdv:
								case ElsdatUstE:
								case ElsdatZm:
									foreach (string tmpGuid in guidList)
									{
										ExecGetStatus(tmpGuid, ref status, ref linkFileName);
										if (status == StatusIDs.Ready || status == StatusIDs.Accepted)
										{
											errorTitle = string.Format(TimeCheckTitle, "Versanddaten");
											errorText = string.Format(DuplexAst, GetTaxTypeName(taxType), GetOutputBasketName());
											errorDetails = DuplexAstDetails;
											err = ErrorCode.DuplexDataCase;
											badStatus = true;
											break;
										}
									}
									break;
							}
						}
						else
						{
							switch (taxType)
							{
								// A ready Lstb case blocks a correction, but only errorText is
								// set, so title and details keep the values the caller passed in.
								case ElsdatLstb:
									foreach (string tmpGuid in guidList)
									{
										ExecGetStatus(tmpGuid, ref status, ref linkFileName);
										if (status == StatusIDs.Ready)
										{
											errorText = FirstLstbInSendingBasket;
											err = ErrorCode.DuplexDataCase;
											badStatus = true;
											break;
										}
									}
									break;
								case ElsdatLsta:
								case ElsdatUstva:
								case ElsdatUstdv:
								case ElsdatUstE:
								case ElsdatZm:
									// For the other types, a correction while the earlier case
									// still waits in the output basket returns
									// CorrectionSendedFirst.
									foreach (string tmpGuid in guidList)
									{
										ExecGetStatus(tmpGuid, ref status, ref linkFileName);
										if (status == StatusIDs.Ready)
										{
											errorTitle = string.Format(TimeCheckTitle, "Versanddaten");
											errorText = string.Format(FirstAstInSendingBasket, GetTaxTypeName(taxType), GetOutputBasketName());
											errorDetails = string.Format(FirstAstInSendingBasketDetails, GetOutputBasketName());
											err = ErrorCode.CorrectionSendedFirst;
											badStatus = true;
											break;
										}
									}
									break;
							}
						}
					}
					else
					{
						// With no exact match, only ZM and UStVA are checked for overlapping
						// periods; for other types result stays null and the ref error values are
						// left as they were.
						Tuple<bool, ErrorCode, string, string, string> result = null;

						if ( ( taxType == ElsdatZm ) || ( taxType == ElsdatUstva ) )
						{
							// For quarter 42 this checks months (42-41)*3+1..3 = 4, 5 and 6,
							// stopping at the first blocking month, and then the whole year (code
							// 19).
							if ( ( period >= 41 ) && ( period <= 44 ) ) // Quartal
							{
							    for (int i = 1; i <= 3; i++)
							    {
							        int month = (period - 41) * 3 + i;
                                    result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, month,
                                            "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                            string.Format(MonthInQuarterDetails, GetTaxTypeName(taxType)),
                                            Naming.GetTimespanName(period), Naming.GetTimespanName(month));
                                    if (result.Item1)
                                        break;
							    }

							    if (result == null || !result.Item1)
							    {
								    result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, 19,
									    YearInclQuarter,
									    string.Format(YearInclQuarterDetails, GetTaxTypeName(taxType)),
									    Naming.GetTimespanName(period, 0), Naming.GetTimespanName(19, year));
							    }
							}
							if ( ( period >= 1 ) && ( period <= 12 ) ) // Monat
							{
								// Maps a month to its quarter: month 5 gives (4/3)+41 = 42, month
								// 12 gives (11/3)+41 = 44.
								int quarterToCheck = ( ( period - 1 ) / 3 ) + 41;
								result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, quarterToCheck,
									"Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
									string.Format(QuarterInclMonthDetails, GetTaxTypeName(taxType)),
									Naming.GetTimespanName(period), Naming.GetTimespanName(quarterToCheck));
						
								// The year is probed only when the containing quarter did not
								// block.
								if (result == null || !result.Item1)
								{
									result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, 19,
										"Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
										string.Format(YearInclMonthDetails, GetTaxTypeName(taxType)),
										Naming.GetTimespanName(period), Naming.GetTimespanName(19, year));
								}
							}
							// Jahresmeldung
							if ( period == 19 )
							{
                                // A yearly return is blocked by any sent month 1–12 and, if none
                                // blocks, by any sent quarter 41–44.
                                for (int i = 1; i <= 12; i++)
							    {
								    result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, i,
									    "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
									    string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
									    Naming.GetTimespanName(period, year), Naming.GetTimespanName(i));
									if ( result.Item1 )
										break;
								}

							    if (result == null || !result.Item1)
							    {
								    for (int period2 = 41; period2 <= 44; period2++)
								    {
									    result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, period2,
										    QuarterInYear,
										    string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
										    Naming.GetTimespanName(period, year), Naming.GetTimespanName(period2));
									    if ( result.Item1 )
										    break;
								    }
							    }
							}
							if (taxType != ElsdatUstva) // ÜST-VA may only be sent each per month or quatrer not both
							{
                                // The outer condition admits only ZM and UStVA, so this block runs
                                // for ZM alone and adds the double-month codes 51–54 to the
                                // probes.
                                if (result == null || !result.Item1)
                                {
                                    if (period == 19)
                                    {
                                        for (int i = 51; i <= 54; i++)
                                        {
                                            result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, i,
                                                "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
                                                Naming.GetTimespanName(period, year),
                                                Naming.GetTimespanName(i));
                                            if (result.Item1)
                                                break;
                                        }
                                    }

                                    if ((period >= 41) && (period <= 44)) //i.e. quarter
                                    {
                                        // A quarter 41–44 maps one-to-one onto code 51–54 by
                                        // adding 10, e.g. 43 gives 53.
                                        var monthToCheck = period + 10;
                                        result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId,
                                            monthToCheck,
                                            "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                            string.Format(DoublemonthInQuarterDetails, GetTaxTypeName(taxType)),
                                            Naming.GetTimespanName(period), Naming.GetTimespanName(monthToCheck));


                                    }
                                    if ((period >= 51) && (period <= 54)) //i.e. doublemonth
                                    {
                                        for (int i = 1; i <= 2; i++)
                                        {
                                            // Double month 52 checks months (52-51)*3+1 = 4 and 5;
                                            // double month 51 checks months 1 and 2.
                                            int monthToCheck = ((( period - 51) * 3)) + i;
                                            result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, monthToCheck,
                                                MonthInDoublemonth,
                                                string.Format(MonthInDoublemonthDetails, GetTaxTypeName(taxType)),
                                                Naming.GetTimespanName(period), Naming.GetTimespanName(monthToCheck));
                                            if (result.Item1)
                                                break;
                                        }
                                        if (result == null || !result.Item1)
                                        {
                                            // If no month blocks, the quarter is probed (52 gives
                                            // 42), and after that the year.
                                            var quarterToCheck = period - 10;
                                            result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, quarterToCheck,
                                                "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                string.Format(QuarterInclDoublemonthDetails, GetTaxTypeName(taxType)),
                                                Naming.GetTimespanName(period), Naming.GetTimespanName(quarterToCheck));
                                        }

                                        if (result == null || !result.Item1)
                                        {
                                            result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId, 19,
                                            "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                            string.Format(YearInclDoublemonthDetails, GetTaxTypeName(taxType)),
                                            Naming.GetTimespanName(period), Naming.GetTimespanName(19, year));

                                        }
                                    }
                                    // Months 1, 2, 4, 5, 7, 8, 10 and 11 enter here, and month 8
                                    // gives ((8-1)/3)+51 = 53; months 3, 6, 9 and 12 probe no
                                    // double month.
                                    if ((period >= 1) && (period <= 11) && period !=3 && period !=6 && period !=9)
                                    {
                                        var quarterToCheck = ((((period) - 1) / 3)) + 51;
                                        result = GetReturnStateOfOverlappingTimeSpans(taxType, year, period, taxNr, taxId,
                                            quarterToCheck,
                                            DoublemonthInclMonth,
                                            string.Format(DoublemonthInclMonthDetails, GetTaxTypeName(taxType)),
                                            Naming.GetTimespanName(period), Naming.GetTimespanName(quarterToCheck));
                                        
                                    }

                                }
                            }
                        }

						// A non-null result replaces all four error values, even when it reports
						// no clash.
						if ( result != null )
						{
							badStatus = result.Item1;
							err = result.Item2;
							errorText = result.Item3;
							errorTitle = result.Item4;
							errorDetails = result.Item5;
						}

						// A correction of UStVA, UStDV, UStE or ZM with no earlier case of the
						// same identifiers, and no blocking overlap, is itself refused with
						// CorrectionSendedFirst.
						if ( isCorrection && !badStatus )
						{
                            if ( ( taxType == ElsdatUstva ) || ( taxType == ElsdatUstdv ) || ( taxType == ElsdatUstE ) || ( taxType == ElsdatZm ) )
                            {
                                errorTitle = string.Format( TimeCheckTitle, "Versanddaten" );
                                errorText = string.Format( CorrectionSendedFirst, GetTaxTypeName( taxType ) );
                                errorDetails = CorrectionSendedFirstDetails;
								err = ErrorCode.CorrectionSendedFirst;
								badStatus = true;
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// Every exception from the try block ends up here, including an ElsterException
				// rethrown above, and is rewrapped with its original message and code -2147220992.
				throw new ElsterException("Fehlerhafte Installation: '" + ex.Message + "'", -2147220992);
			}

			return badStatus;
		}

		/// <summary>
		/// Looks up sent cases of the same type, year, tax number and tax ID for periodToCheck, and
		/// reports the first one that is ready or accepted as DuplexDataCase. The tuple holds, in
		/// order, the blocking flag, error code, text, title and details; the caller reads Item3 as
		/// text and Item4 as title. overlapDetails is passed through without formatting.
		/// </summary>
		private Tuple<bool, ErrorCode, string, string, string> GetReturnStateOfOverlappingTimeSpans(string taxType, int year, int code, string fedTaxNr, string taxIdentNr, int periodToCheck,
			string overlapMessage, string overlapDetails, string timeSpan1, string timeSpan2)
		{
			bool badStatus = false;
			ErrorCode err = ErrorCode.NoError;
			string errorTitle = string.Empty;
			string errorText = string.Empty;
			string errorDetails = string.Empty;

			string guids;
			ExecGetTaxCaseGuidFromDistinctIdentifiers(GetTaxTypeFromTaxTypeString(taxType), year, periodToCheck, fedTaxNr, taxIdentNr, out guids);

			string[] guidList = guids.Split(',');

			StatusIDs status = StatusIDs.Default;
			string linkFileName = string.Empty;
			foreach (string tmpGuid in guidList)
			{
				//Der dritte Parameter, linkFileName, spielt in der Methode hier keine Rolle 
				ExecGetStatus(tmpGuid, ref status, ref linkFileName);
				if ( ( status == StatusIDs.Ready ) || ( status == StatusIDs.Accepted ) )
				{
					errorTitle = string.Format( TimeCheckTitle, "Versanddaten" );
					// overlapMessage is formatted with {0} = tax type name, {1} = timeSpan1 (the
					// period being sent) and {2} = timeSpan2 (the period already sent), so any
					// message passed in must use only these three placeholders.
					errorText = string.Format( overlapMessage, GetTaxTypeName( taxType ), timeSpan1, timeSpan2 );
					errorDetails = overlapDetails;
					err = ErrorCode.DuplexDataCase;
					badStatus = true;
					break;
				}
			}

			// When nothing blocks, the tuple carries false, NoError and three empty strings.
			return Tuple.Create(badStatus, err, errorText, errorTitle, errorDetails);
		}

		#region methods for getting taxcase specific data with the guid
		/// <summary>
		/// Liest für einen übergebenen Datensatz die Kennfelder des Steuerfalls aus (Steuerart, Steuernummer, Jahr, Zeitraum)
		/// sowie die Korb-Informationen (Test, Wiederholung, Korrektur).
		/// </summary>
		/// <param name="node">der zu bearbeitende Datensatz</param>
		/// <param name="bCheckJahressperren">gibt an, ob die Jahressperren geprüft werden</param>
		public void ExecGetTaxCaseIdentifierFieldsOfTaxData(XmlNode node, 
			ref string firma1, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code, 
			ref bool isTest, ref bool isRepetition, ref bool isCorrection, bool bCheckJahressperren)
		{
            // The basket flags come from KorbInfo under the administration node; if that node is
            // missing, the caller's flag values stay unchanged, and a missing child falls back to
            // the default "0".
            XmlNode verwNode = node.SelectSingleNode(ElsdatVerwaltung);
            if (verwNode != null)
            {
                XmlNode korbInfoNode = verwNode.SelectSingleNode("KorbInfo");
                if (korbInfoNode != null)
                {
                    isTest = GetBoolFromChildNode(korbInfoNode, "Test", "0");
                    isRepetition = GetBoolFromChildNode(korbInfoNode, "Repetition", "0");
                    isCorrection = GetBoolFromChildNode(korbInfoNode, "Correction", "0");
   
                }
            }
		
			// The parsers run in a fixed order (Ast, Elstam, Lstb, Elster declaration, further
			// cases), and each runs only while taxType is still empty, so the first one that
			// yields a type wins.
			XmlNode realDataBlockNode = node.SelectSingleNode(ElsdatRealdata);

			if (realDataBlockNode != null)
			{
				GetTaxCaseIdentifierFieldsOfAstData(realDataBlockNode, ref taxType, ref taxNr, ref taxId, ref year, ref code);
				if (string.IsNullOrEmpty(taxType))
				{
					GetTaxCaseIdentifierFieldsOfElstamData(realDataBlockNode, ref taxType, ref taxNr, ref taxId, ref year, ref code);
				}
			}

			if (string.IsNullOrEmpty(taxType))
			{
				// For Lstb data, a missing real-data node is rebuilt by wrapping the child's
				// string in start and end tags and parsing that; otherwise myLocalDoc stays empty
				// and only supplies its NameTable.
				XmlDocument myLocalDoc = new XmlDocument();
				if (realDataBlockNode == null)
				{
					myLocalDoc.LoadXml(WithStartTagBraces(ElsdatRealdata) + GetStringFromChildNode(node, ElsdatRealdata) + WithEndTagBraces(ElsdatRealdata));
					realDataBlockNode = myLocalDoc.SelectSingleNode(ElsdatRealdata);
				}
				// When this returns -1, the federal state is derived from the recipient in the
				// real data instead.
				long bundesLandId = GetLongFromChildNode(node, "//BundesLand", 0, 15);
				if (bundesLandId == -1)
				{
					GetBundeslandIdFromLstbRealDataNode(myLocalDoc, realDataBlockNode, out bundesLandId);
				}
				// Of all the parsers called here, only the Lstb one also fills firma1.
				GetTaxCaseIdentifierFieldsOfLstbData(realDataBlockNode, myLocalDoc.NameTable, bundesLandId, ref firma1, ref taxType, ref taxNr, ref taxId, ref year, ref code);
			}

			if (string.IsNullOrEmpty(taxType))
			{
				GetTaxCaseIdentifierFieldsOfElsterErklaerung(realDataBlockNode, ref taxType, ref taxNr, ref taxId, ref year, ref code);
			}

			if (string.IsNullOrEmpty(taxType))
			{
				GetTaxCaseIdentifierFieldsOfFurtherTaxCases(node, ref taxType, ref taxNr, ref taxId, ref year, ref code);
			}

			// The year lock is checked only when the caller asks for it, the skip option is off,
			// and a year was found (-1 is the unset value).
			if (bCheckJahressperren && !Lannetra.Components.ElsterUtilities.Options.IsSkipRightsCheckRegKeySet && (year != -1))
			{
				CheckJahressperren(taxType, year);
			} 
		}

		/// <summary>
		/// Checks the year lock for the given tax.
		/// If the year of the tax to check affords the year lock,
		/// a corresponding Exception will be thrown.</summary>
		/// <param name="taxType">Steuerart</param>
		/// <param name="jahrVeranlagungszeitraum">Jahr des Veranlagungszeitraumes</param>
		protected void CheckJahressperren(string taxType, int jahrVeranlagungszeitraum)
		{
		 // Jahr '0' bedeutet in der Kennziffer (15-18) eines Status-Files: 'Unbestimmter Zeitraum'.
			if (jahrVeranlagungszeitraum == 0)
				return;

			string appId = _appId.ToLower();
			string lockInfoMsg = string.Empty;
			// The tax type string is converted in two steps to the Elster tax type that the lock
			// check expects.
			Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType tax = GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxType));

			// Lock results other than these four fall through and allow sending. Codes 5011–5014
			// are at or above 5000, the threshold above which IsTaxCaseDuplex does not swallow an
			// ElsterException from the identifier read.
			switch (Lannetra.Components.ElsterInternals.ElsterSendingLock.CheckLock(appId, jahrVeranlagungszeitraum, tax, ref lockInfoMsg))
			{
				case ElsterSendingLock.LockResult.SendingNotAllowed:
					throw new ElsterException(lockInfoMsg, 5012);
				case ElsterSendingLock.LockResult.NewSendingForbidden:
					throw new ElsterException(lockInfoMsg, 5011);
				case ElsterSendingLock.LockResult.NewRepetitionForbidden:
					throw new ElsterException(lockInfoMsg, 5013);
				case ElsterSendingLock.LockResult.NewOrdinarySendingAfterRegulationsForbidden:
					throw new ElsterException(lockInfoMsg, 5014);
			}
		}

		/// <summary>
		/// Looks up the recipient short code first without a namespace, anywhere in the document
		/// because of the leading "//". If that is empty, it tries again with the V11 schema
		/// namespace, then converts the code to a federal state key returned through bundesLandId.
		/// </summary>
		public void GetBundeslandIdFromLstbRealDataNode(XmlDocument doc, XmlNode nodeRealData, out long bundesLandId)
		{
			CheckIfObjectIsDisposed();

			string sBundesland;
			string sEmpfaenger = GetStringFromChildNode(nodeRealData, "//Empfaenger");
			if (sEmpfaenger == string.Empty)
			{
				string sSchemeName = ElsterSchemeNameV11;
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace(sSchemeName, ElsterSchemeContentV11);
				string prefix = sSchemeName + ":";
				XmlNode cur = nodeRealData.SelectSingleNode("//" + prefix + ElsdatNdblckNdhEmpfaenger, nsm);
				if (cur != null)
					sEmpfaenger = cur.InnerText;
			}
			GetBuLaKeyFromBuLaShortString(sEmpfaenger, out sBundesland, out bundesLandId);
		}

		/// <summary>
		/// Walks from the Elster root down through the data part and payload blocks to the
		/// Anmeldest node to identify an LStA, UStVA or UStDV case. Fields are written only when
		/// their nodes are found, so the other refs keep the caller's values.
		/// </summary>
		private static void GetTaxCaseIdentifierFieldsOfAstData(XmlNode taxData, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int period)
		{
			try
			{
				string pref = string.Empty;

				XmlDocument myRealDataDoc = new XmlDocument();
				XmlNamespaceManager nsm = new XmlNamespaceManager(myRealDataDoc.NameTable);
				// A lookup without a namespace is tried first; if the Elster node is absent, the
				// V11 namespace is registered and its prefix is used for every later lookup.
				XmlNode elsterNode = taxData.SelectSingleNode(ElsdatElster);
				if (elsterNode == null)
				{
					//Check if only the namesapce was null, then it's an Ust-Voranmeldung
					nsm.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
					pref = ElsterSchemeNameV11 + ":";
					elsterNode = taxData.SelectSingleNode(pref + ElsdatElster, nsm);
				}
				if (elsterNode != null)
				{
					XmlNode datenTeilNode = elsterNode.SelectSingleNode(pref + ElsdatElstDatenteil, nsm);
					if (datenTeilNode != null)
					{
						XmlNode nutzdatenBlockNode = datenTeilNode.SelectSingleNode(pref + ElsdatNutzdatenblock, nsm);
						if (nutzdatenBlockNode != null)
						{
							XmlNode nutzdatenNode = nutzdatenBlockNode.SelectSingleNode(pref + ElsdatNdblckNutzdaten, nsm);
							// Yearly schemas are probed from the next calendar year down to 2021,
							// newest first.
							var actualYear = DateTime.Now.Year + 1;
							if (nutzdatenNode != null)
							{
								XmlNode AnmeldestNode = nutzdatenNode.SelectSingleNode(pref + ElsdatNdblckNdAnmeldest, nsm);

								//ist die Anmeldest von Ust anders als bei Lsta?
								if (AnmeldestNode == null)
								{
									// Each attempt registers one more prefix in the same namespace
									// manager and overwrites pref, so after a failed search pref
									// holds the last prefix tried.
									for (var i = actualYear; i >= 2021; i--)
									{
										var yearUstva = string.Format(ElsterSchemeContentUstvaTemplate, i.ToString("d4"));
										var yearUstvaName = string.Format(ElsterSchemeNameUstvaTemplate, i.ToString("d4"));
										pref = yearUstvaName + ":";
										nsm.AddNamespace(yearUstvaName, yearUstva);
										AnmeldestNode = nutzdatenNode.SelectSingleNode(pref + ElsdatNdblckNdAnmeldest, nsm);
										if (AnmeldestNode != null)
											break;
									}
								}

								//ist die andere Anmeldest von LSTA anders als bei Ustva?
								if (AnmeldestNode == null)
								{
									// LStA schemas are tried only when no UStVA schema matched.
									for (var i = actualYear; i >= 2021; i--)
									{
										var yearLsta = string.Format(ElsterSchemeContentLstaTemplate, i.ToString("d4"));
										var yearLstaName = string.Format(ElsterSchemeNameLstaTemplate, i.ToString("d4"));
										pref = yearLstaName + ":";
										nsm.AddNamespace(yearLstaName, yearLsta);
										AnmeldestNode = nutzdatenNode.SelectSingleNode(pref + ElsdatNdblckNdAnmeldest, nsm);
										if (AnmeldestNode != null)
											break;
									}
								}

								if (AnmeldestNode != null) //AnmeldestNode found
								{
									XmlNode SteuerfallNode;
									if (AnmeldestNode.Attributes != null)
									{
										var att = AnmeldestNode.Attributes["version"];

										if (att != null)
										{
											//Wenn die ELster-Schem-Version dem Muster entspricht, wird der nachfolgende Code ausgeführt, andernfalls wird der Wert des Attributs 'art' verwendet.
											int version;

											// A numeric version from 2021 to 2100 decides the type
											// from the prefix that matched: the UStVA root in pref
											// means UStVA, anything else means LStA. Any other
											// number or a non-number falls back to the "art"
											// attribute, and with no version attribute at all
											// taxType is left unchanged.
											if (int.TryParse(att.InnerText, out version))
											{
												//If the version corresponds to the year(s) of avialable UstVa/LStA-schemata, the corresponding case will be evaluated, otherwise the art atribute value will be used.
												if (2021 <= version && version <= 2100)
												{
													taxType = pref.Contains(ElsterSchemeNameUstva20Root) ? ElsdatUstva : ElsdatLsta;
												}
												else
												{
													// If the "art" attribute is missing, this throws and
													// ends in the catch below.
													taxType = AnmeldestNode.Attributes.GetNamedItem("art").InnerText;
												}
											}
											else
											{
												taxType = AnmeldestNode.Attributes.GetNamedItem("art").InnerText;
											}
										}
									}

									SteuerfallNode = AnmeldestNode.SelectSingleNode(pref + ElsdatNdblckNdSteuerfall, nsm);
									if (SteuerfallNode != null)
									{
										// LStA reads its announcement node. Every other type first
										// looks for a UStVA node, then searches the whole document
										// for a Dauerfristverlängerung node and then an Svz node;
										// either of these sets the type to UStDV.
										if (taxType == ElsdatLsta)
										{
											XmlNode LstaNode = SteuerfallNode.SelectSingleNode(pref + ElsdatLohnsteueranmeldung, nsm);
											if (LstaNode != null)
											{
												GetIdentifierFieldsOfAstTaxCase(LstaNode, nsm, pref, ref year, ref period, ref taxNr);
											}
										}
										else
										{
											XmlNode UstvaNode = SteuerfallNode.SelectSingleNode(pref + ElsdatUmsatzsteuerVoranmeldung, nsm);

											if (UstvaNode != null)
											{
												GetIdentifierFieldsOfAstTaxCase(UstvaNode, nsm, pref, ref year, ref period, ref taxNr);
											}
											else
											{
												UstvaNode = AnmeldestNode.SelectSingleNode("//" + pref + ElsdatDauerfristVerlaengerung, nsm);
												if (UstvaNode != null)
												{
													GetIdentifierFieldsOfAstTaxCase(UstvaNode, nsm, pref, ref year, ref period, ref taxNr);
													taxType = ElsdatUstdv;
												}
												else
												{
													UstvaNode = AnmeldestNode.SelectSingleNode("//" + pref + ElsdatUmsatzsteuerSvz, nsm);
													if (UstvaNode != null)
													{
														GetIdentifierFieldsOfAstTaxCase(UstvaNode, nsm, pref, ref year, ref period, ref taxNr);
														taxType = ElsdatUstdv;
													}
												}

											}

										}

										// A case with no period is treated as a yearly one, code
										// 19.
										if (period == -1)
											period = 19;
									}
								}
							}
						}
					}
				}
			}
			catch (System.Exception)
			{
				// Any failure, such as a missing attribute, becomes an ElsterException naming the
				// current method via StackFrame, with code -2147220988.
				StackFrame sf = new StackFrame();
				throw new ElsterException("Illegal XmlData Value in method " + sf.GetMethod() + "!", -2147220988);
			}
		}
		#endregion

	}
}
