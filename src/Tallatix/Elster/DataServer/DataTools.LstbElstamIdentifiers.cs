/*
 * Extracts identifying fields (employer name, tax number, tax type, year and a period code) from
 * ELSTER XML for wage-tax certificates (Lstb) and ELStAM messages, and serves related database and
 * configuration requests. The Lstb readers first look for the data part with no namespace and then
 * under the V11 prefix. If no certificate nodes are found there, they register year-month specific
 * namespaces on one shared XmlNamespaceManager, newest first, and use the first prefix that yields
 * certificate nodes. The ELStAM reader takes the tax type from the transfer header or the payload
 * element and passes the payload to GetSingleElstamDataFields, which turns date attributes into
 * year and code through GetYearAndCodeFromYyyyMmDdString. The query helpers wrap stored data rows
 * in LStaListe/LSta elements, and ExecChangeScaleOption edits a semicolon-separated option list in
 * the configuration and stores it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Valvavel.Core.Persistence;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.Elster.DbUtilities;

namespace Tallatix.Elster.DataServer
{
	public partial class DataTools
	{
		#region Methods

		#region GetTaxCaseIdentifierFields

		/// <summary>
		/// Returns the year that results, which is the caller's year unless a certificate or
		/// cancellation entry changes it, or -1 for null input. The ref fields are also inputs:
		/// each one is overwritten only when its node is found, so the caller's values survive
		/// documents that lack them.
		/// </summary>
		public int GetTaxCaseIdentifierFieldsOfLstbData(XmlNode taxData, XmlNameTable lstbTaxData, long bundesLandId, ref string firma1, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
		{
			CheckIfObjectIsDisposed();

			// Returns before any ref parameter is touched.
			if (taxData == null) return -1;

			try
			{
				XmlNamespaceManager nsmgr;
				// With an empty prefix the XPath matches only elements in no namespace, so a
				// document using the V11 namespace falls through to the prefixed lookup below.
				string nsmgr_scheme = "";
				XmlNode nodeElster = taxData.SelectSingleNode("//" + nsmgr_scheme + ElsdatElstDatenteil);
				XmlNode nodeDatenTeil;
				XmlNode nodeNutzDaten;
				XmlNodeList nodeLohnsteuerbescheinigung;
				XmlNode nodeBestGrundlagen, nodeDauer;
				// Every prefix registered from here on goes into this single manager, which is
				// built on the caller's name table and shared by all later queries in this method.
				nsmgr = new XmlNamespaceManager(lstbTaxData);
				if (nodeElster == null)
				{
					nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
					nsmgr_scheme = ElsterSchemeNameV11 + ':';
					nodeElster = taxData.SelectSingleNode("//" + nsmgr_scheme + ElsdatElstDatenteil, nsmgr);
				}
				if (nodeElster != null)
				{
					// An XPath expression that starts with "//" searches from the document root,
					// so these lookups are not confined to the node they are called on.
					nodeDatenTeil = nodeElster.SelectSingleNode("//" + nsmgr_scheme + ElsdatNutzdatenblock, nsmgr);
					if (nodeDatenTeil != null)
					{
						nodeNutzDaten = nodeDatenTeil.SelectSingleNode("//" + nsmgr_scheme + ElsdatNdblckNutzdaten, nsmgr);
						if (nodeNutzDaten != null)
						{
							nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
							if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
							{
								// Probes the current namespace form. The start is the current year
								// minus 1999, capped at 50 and at least 22; in 2025 this gives 26,
								// so prefixes 2601, 2602, 2501 … 2202 are tried with URIs built
								// from 202601, 202602 and so on.
								int endYear = 22, endMonth = 2;
								for (int ye = Math.Max(endYear, Math.Min(DateTime.Now.Year - 1999, 50)); ye >= endYear; ye--)
								{
									for (int me = 1; me <= endMonth; me++)
									{
										int m = 100 * ye + me;
										// On a match, nsmgr_scheme keeps the matching prefix, and
										// the relative certificate queries below depend on it.
										nsmgr_scheme = ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4") + ':';
										string schemeValue = string.Format(ElsterSchemeContentLstbTemplate, (2000 + ye).ToString("d4") + me.ToString("d2"));
										nsmgr.AddNamespace(ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4"), schemeValue);
										nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
										if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
									}
									if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
								}
							}

							if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
							{
								// Falls back to the older URI form, with a hyphen such as 2026-01,
								// down to year 10. It reuses the prefix names of the first loop.
								int endYear = 10, endMonth = 2;
								for (int ye = Math.Max(endYear, Math.Min(DateTime.Now.Year - 1999, 50)); ye >= endYear; ye--)
								{
									for (int me = 1; me <= endMonth; me++)
									{
										int m = 100 * ye + me;
										nsmgr_scheme = ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4") + ':';
										string schemeValue = string.Format(ElsterSchemeContentLstbTemplateDeprecated, (2000 + ye).ToString("d4") + "-" + me.ToString("d2"));
										nsmgr.AddNamespace(ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4"), schemeValue);
										nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
										if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
									}
									if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
								}
							}

							// Each certificate is visited, so for firma1 and taxNr the last
							// certificate that has employer data wins.
							if ((nodeLohnsteuerbescheinigung != null) && (nodeLohnsteuerbescheinigung.Count > 0))
							{
								for (int i = 0; i < nodeLohnsteuerbescheinigung.Count; i++)
								{
									XmlNode nodeLStB = nodeLohnsteuerbescheinigung.Item(i);
									// The path has no leading "//", so only a direct child of this
									// certificate is matched.
									nodeBestGrundlagen = nodeLStB.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdBestgrundlagen, nsmgr);
									if (nodeBestGrundlagen != null)
									{
										// taxType is set only when the basis node exists.
										taxType = ElsdatLstb;
										XmlNode nodeArbeitgeber = nodeBestGrundlagen.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdArbeitgeber, nsmgr);
										if (nodeArbeitgeber != null)
										{
											XmlNode nodeFirma1 = nodeArbeitgeber.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdArbgname, nsmgr);
											if (nodeFirma1 != null) firma1 = nodeFirma1.InnerText;
											string temptaxNr = "";
											XmlNode nodeTaxNr = nodeArbeitgeber.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdArbgStNr, nsmgr);
											if (nodeTaxNr != null) temptaxNr = nodeTaxNr.InnerText;
											// GetFederalTaxNr is called with an empty string when
											// the employer has no tax number node.
											taxNr = GetFederalTaxNr(temptaxNr, bundesLandId);
										}
									}
									nodeDauer = nodeLStB.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdDauer, nsmgr);
									if (nodeDauer != null)
									{
										XmlNode nodeDauerAnfang = nodeDauer.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdAnfang, nsmgr);
										XmlAttributeCollection nodeDauerAttributes;
										if (nodeDauerAnfang != null)
										{
											// Takes the last four digits of the incoming code. For
											// code 1011231 the quotient 101.1231 truncates to 101,
											// and 1011231 - 1010000 = 1231.
											int realMonthAnfang = code - 10000 * (int)Math.Truncate((double)code / 10000);
											string firstTaxPeriod = nodeDauerAnfang.InnerText;
											// firstTaxPeriod is passed by ref, so the helper may
											// rewrite the start value before the length check
											// below.
											GetLowerDateCode(ref firstTaxPeriod, realMonthAnfang);
											// If there is no end node, this stays empty, the
											// length check fails and code is left unchanged.
											string lastTaxPeriod = "";
											XmlNode nodeDauerEnde = nodeDauer.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdEnde, nsmgr);
											if (nodeDauerEnde != null)
											{
												lastTaxPeriod = nodeDauerEnde.InnerText;
												int realMonthEnde = code - 10000 * (int)Math.Truncate((double)code / 10000);
												GetHigherDateCode(ref lastTaxPeriod, realMonthEnde);
											}
											// Only two four-character values rebuild code. For
											// "0101" and "1231" the result is 101 * 10000 + 1231 =
											// 1011231. A value that fails to parse contributes 0.
											if ((firstTaxPeriod.Length == 4) && (lastTaxPeriod.Length == 4))
											{
												int iFirstTaxPeriod;
												int.TryParse(firstTaxPeriod, out iFirstTaxPeriod);
												int iLastTaxPeriod;
												int.TryParse(lastTaxPeriod, out iLastTaxPeriod);
												code = iFirstTaxPeriod * 10000 + iLastTaxPeriod;
											}
										}
										nodeDauerAttributes = nodeDauer.Attributes;
										if ((nodeDauerAttributes != null) && (nodeDauerAttributes.GetNamedItem("jahr") != null))
										{
											int tmpYear;
											int.TryParse(nodeDauerAttributes.GetNamedItem("jahr").InnerText, out tmpYear);
											// The year is only raised, never lowered, and values
											// below 2006 are ignored, so across several
											// certificates the largest valid year remains.
											if ((tmpYear >= 2006) && (tmpYear > year)) year = tmpYear;
										}
									}
								}
							}
							else
							{
								// Reached when neither probing loop found certificates. By then
								// nsmgr_scheme holds the last prefix the second loop tried (year
								// 10, month 2), and the first cancellation query uses it.
								string temp_scheme = nsmgr_scheme;
								nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigungStorno, nsmgr);
								if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
								{
									// The same prefix is bound first to the current cancellation
									// namespace and then, at the next step, to the deprecated one.
									// Each binding is tried only if the previous query found
									// nothing.
									nsmgr.AddNamespace(ElsterlohnStornoSchemeName, ElsterlohnStornoScheme);
									temp_scheme = ElsterlohnStornoSchemeName + ':';
									nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + temp_scheme + ElsdatLohnsteuerbescheinigungStorno, nsmgr);
								}
								if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
								{
									nsmgr.AddNamespace(ElsterlohnStornoSchemeName, ElsterlohnStornoSchemeDeprecated);
									temp_scheme = ElsterlohnStornoSchemeName + ':';
									nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + temp_scheme + ElsdatLohnsteuerbescheinigungStorno, nsmgr);
								}

								if ((nodeLohnsteuerbescheinigung != null) && (nodeLohnsteuerbescheinigung.Count > 0))
								{
									for (int i = 0; i < nodeLohnsteuerbescheinigung.Count; i++)
									{
										taxType = ElsdatLstb;
										XmlNode nodeDataSet = nodeLohnsteuerbescheinigung.Item(i);
										if (nodeDataSet == null)
										{
											// These exceptions are raised inside the try block, so
											// the outer catch replaces them with the generic
											// ElsterException and their German messages do not
											// reach the caller.
											throw new InvalidDataException("Kein Zugriff auf LStBStorno-Knoten möglich");
										}

										XmlNode nodeAnweisung = nodeDataSet.SelectSingleNode(temp_scheme + ElsdatNdblckAnweisung, nsmgr);
										if (nodeAnweisung == null)
										{
											throw new InvalidDataException("Kein Zugriff auf Anweisung-Knoten möglich");
										}

										XmlNode nodeReferenzKmId = nodeAnweisung.SelectSingleNode(temp_scheme + ElsdatNdblckNdRefKmId, nsmgr);
										if (nodeReferenzKmId == null)
										{
											throw new InvalidDataException("Kein Zugriff auf Referenz-Km-ID-Knoten möglich");
										}
										// Index 6 of this split is used below, so the reference id
										// needs at least seven hyphen-separated parts. Segment 6
										// also needs at least eight characters, or the outer catch
										// turns the failure into an ElsterException.
										String[] temp = nodeReferenzKmId.InnerText.Split('-');

										XmlNode nodeArbeitgeber = nodeDataSet.SelectSingleNode(temp_scheme + ElsdatNdblckNdArbeitgeber, nsmgr);
										if (nodeArbeitgeber != null)
										{
											XmlNode nodeFirma1 = nodeArbeitgeber.SelectSingleNode(temp_scheme + ElsdatNdblckNdArbgname, nsmgr);
											if (nodeFirma1 != null) firma1 = nodeFirma1.InnerText;
											string temptaxNr = "";
											XmlNode nodeTaxNr = nodeArbeitgeber.SelectSingleNode(temp_scheme + ElsdatNdblckNdArbgStNr, nsmgr);
											if (nodeTaxNr != null) temptaxNr = nodeTaxNr.InnerText;
											taxNr = GetFederalTaxNr(temptaxNr, bundesLandId);
										}
										// Builds "0101" plus characters 6–7 plus characters 4–5 of
										// segment 6. For "20231231" that is "01013112", parsed as
										// 1013112, and the year becomes 2023.
										int.TryParse("0101" + temp[6].Substring(6, 2) + temp[6].Substring(4, 2), out code);
										// Unlike the certificate branch, the year is overwritten
										// without comparison, so the last cancellation entry wins.
										int.TryParse(temp[6].Substring(0, 4), out year);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// Any failure in parsing is reported as ElsterException with this fixed code and
				// the method name taken from the stack frame. The original exception is not
				// attached.
				StackFrame frame = new StackFrame();
				throw new ElsterException(String.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
			}
			return year;
		}
		#endregion

		#region GetIdentifierFieldsOfAstTaxCase
		/// <summary>
		/// Resets all three outputs first, so a missing node leaves year and code at -1 and taxNr
		/// empty. A node whose text is not numeric yields 0 through TryParse.
		/// </summary>
		private static void GetIdentifierFieldsOfAstTaxCase(XmlNode nodeSteuerfallart, XmlNamespaceManager nsmgrElster, string scheme, ref int year, ref int code, ref string taxNr)
		{
			try
			{
				year = -1;
				code = -1;
				taxNr = "";
				if (nodeSteuerfallart != null)
				{
					XmlNode nodeJahr = nodeSteuerfallart.SelectSingleNode(scheme + ElsdatNdblckNdJahr, nsmgrElster);
					if (nodeJahr != null)
					{
						int.TryParse(nodeJahr.InnerText, out year);
					}
					// The child named Zeitraum supplies the integer code.
					XmlNode nodeZeitraum = nodeSteuerfallart.SelectSingleNode(scheme + "Zeitraum", nsmgrElster);
					if (nodeZeitraum != null)
					{
						int.TryParse(nodeZeitraum.InnerText, out code);
					}
					XmlNode nodeTaxNr = nodeSteuerfallart.SelectSingleNode(scheme + ElsdatNdblckNdSteuernummer, nsmgrElster);
					if (nodeTaxNr != null)
					{
						taxNr = nodeTaxNr.InnerText;
					}
				}
			}
			catch (Exception)
			{
				StackFrame frame = new StackFrame();
				throw new ElsterException(String.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
			}
		}
		#endregion

		#region GetSingleTaxCaseDataField
		/// <summary>
		/// Ermittelt den Inhalt eines einzelnen Feldes aus der Historie
		/// </summary>
		/// <param name="taxData">Gesamte ELSTER-XML</param>
		/// <param name="lstbTaxData">ELSTER-Scheme für LstB</param>
		/// <param name="fieldName">Name des Feldes</param>
		public void GetSingleLstbTaxCaseDataField(XmlNode taxData, XmlNameTable lstbTaxData, string fieldName, out string value)
		{
			CheckIfObjectIsDisposed();
			// value is set before the null check, so the caller always receives a non-null string.
			value = "";
			if (taxData == null) return;

			try
			{
				XmlNamespaceManager nsmgr;
				string nsmgr_scheme = "";
				XmlNode nodeElster = taxData.SelectSingleNode("//" + nsmgr_scheme + ElsdatElstDatenteil);
				XmlNode nodeDatenTeil;
				XmlNode nodeNutzDaten;
				XmlNodeList nodeLohnsteuerbescheinigung;
				nsmgr = new XmlNamespaceManager(lstbTaxData);
				if (nodeElster == null)
				{
					nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
					nsmgr_scheme = ElsterSchemeNameV11 + ':';
					nodeElster = taxData.SelectSingleNode("//" + nsmgr_scheme + ElsdatElstDatenteil, nsmgr);
				}
				if (nodeElster != null)
				{
					// First tries the first element with this name anywhere in the document under
					// the detected prefix. An empty result does not count as found, and the search
					// continues inside the certificates.
					XmlNode nodeField = nodeElster.SelectSingleNode("//" + nsmgr_scheme + fieldName, nsmgr);
					if (nodeField != null)
					{
						value = nodeField.InnerText;
						if (value != "") return;
					}

					nodeDatenTeil = nodeElster.SelectSingleNode("//" + nsmgr_scheme + ElsdatNutzdatenblock, nsmgr);
					if (nodeDatenTeil != null)
					{
						nodeNutzDaten = nodeDatenTeil.SelectSingleNode("//" + nsmgr_scheme + ElsdatNdblckNutzdaten, nsmgr);
						if (nodeNutzDaten != null)
						{
							nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
							// Uses the same two-stage namespace probing as
							// GetTaxCaseIdentifierFieldsOfLstbData.
							if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
							{
								int endYear = 22, endMonth = 2;
								for (int ye = Math.Max(endYear, Math.Min(DateTime.Now.Year - 1999, 50)); ye >= endYear; ye--)
								{
									for (int me = 1; me <= endMonth; me++)
									{
										int m = 100 * ye + me;
										nsmgr_scheme = ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4") + ':';
										string schemeValue = string.Format(ElsterSchemeContentLstbTemplate, (2000 + ye).ToString("d4") + me.ToString("d2"));
										nsmgr.AddNamespace(ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4"), schemeValue);
										nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
										if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
									}
									if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
								}
							}

							if ((nodeLohnsteuerbescheinigung == null) || (nodeLohnsteuerbescheinigung.Count == 0))
							{
								int endYear = 10, endMonth = 2;
								for (int ye = Math.Max(endYear, Math.Min(DateTime.Now.Year - 1999, 50)); ye >= endYear; ye--)
								{
									for (int me = 1; me <= endMonth; me++)
									{
										int m = 100 * ye + me;
										nsmgr_scheme = ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4") + ':';
										string schemeValue = string.Format(ElsterSchemeContentLstbTemplateDeprecated, (2000 + ye).ToString("d4") + "-" + me.ToString("d2"));
										nsmgr.AddNamespace(ElsterSchemeNameLstbTemplateDeprecated + m.ToString("d4"), schemeValue);
										nodeLohnsteuerbescheinigung = nodeNutzDaten.SelectNodes("//" + nsmgr_scheme + ElsdatLohnsteuerbescheinigung, nsmgr);
										if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
									}
									if (nodeLohnsteuerbescheinigung != null && nodeLohnsteuerbescheinigung.Count > 0) break;
								}
							}
							if ((nodeLohnsteuerbescheinigung != null) && (nodeLohnsteuerbescheinigung.Count > 0))
							{
								for (int i = 0; i < nodeLohnsteuerbescheinigung.Count; i++)
								{
									// ".//" limits the search to descendants of this certificate.
									// The first non-empty value across certificates is returned.
									nodeField = nodeLohnsteuerbescheinigung.Item(i).SelectSingleNode(".//" + nsmgr_scheme + fieldName, nsmgr);
									if (nodeField != null)
									{
										value = nodeField.InnerText;
										if (value != "") return;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				StackFrame frame = new StackFrame();
				throw new ElsterException(String.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
			}
		}
		#endregion

		#region GetTaxCaseIdentifierFields

		/// <summary>
		/// The paths here have no leading "//", so taxData must be the direct parent of the Elster
		/// root element, such as its XmlDocument. The namespace manager uses its own fresh name
		/// table instead of one supplied by the caller.
		/// </summary>
		private void GetTaxCaseIdentifierFieldsOfElstamData(XmlNode taxData, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
		{
			try
			{
				XmlNamespaceManager nsmgr;
				string nsmgr_scheme = "";
				XmlNode nodeElster = taxData.SelectSingleNode(nsmgr_scheme + ElsdatElster);
				XmlDocument x = new XmlDocument();
				nsmgr = new XmlNamespaceManager(x.NameTable);
				if (nodeElster == null)
				{
					nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
					nsmgr_scheme = ElsterSchemeNameV11 + ':';
					nodeElster = taxData.SelectSingleNode(nsmgr_scheme + ElsdatElster, nsmgr);
				}
				if (nodeElster != null)
				{
					XmlNode nodeTransferHeader = nodeElster.SelectSingleNode(nsmgr_scheme + ElsdatTransferHeader, nsmgr);
					if (nodeTransferHeader != null)
					{
						XmlNode nodeVerfahren = nodeTransferHeader.SelectSingleNode(nsmgr_scheme + "Verfahren", nsmgr);
						XmlNode nodeDatenArt = nodeTransferHeader.SelectSingleNode(nsmgr_scheme + ElsdatDatenArt, nsmgr);
						if ((nodeVerfahren != null) && (nodeDatenArt != null))
						{
							// Only the combinations listed here set taxType from the header. Any
							// other combination leaves the caller's value in place.
							switch (nodeVerfahren.InnerText)
							{
								case "ElsterDatenabholung":
									if (nodeDatenArt.InnerText == "ElsterLohn2Daten")
									{
										taxType = ElsdatElstamAenListAbh;
									}
									break;
								case "ElsterLohn2":
									switch (nodeDatenArt.InnerText)
									{
										case "DUeAnmelden":
											taxType = ElsdatElstamAn;
											break;
										case "DUeAbmelden":
											taxType = ElsdatElstamAb;
											break;
										case "DUeUmmelden":
											taxType = ElsdatElstamUm;
											break;
									}
									break;
							}
						}
					}


					XmlNode nodeDatenteil = nodeElster.SelectSingleNode(nsmgr_scheme + ElsdatElstDatenteil, nsmgr);
					if (nodeDatenteil != null)
					{
						XmlNode nodeNutzdaten = nodeDatenteil.SelectSingleNode(nsmgr_scheme + ElsdatNutzdatenblock, nsmgr);
						if (nodeNutzdaten != null)
						{
							XmlNode nodeNdNutzdaten = nodeNutzdaten.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNutzdaten, nsmgr);
							if (nodeNdNutzdaten != null)
							{
								// Every ELSTERLohn2 payload namespace is registered so that each
								// payload kind can be tried under the combined namespace and under
								// its own.
								nsmgr.AddNamespace(Elsterlohn2SchemeName, Elsterlohn2Scheme);
								nsmgr.AddNamespace(Elo2AnAnmeldenSchemeName, Elo2AnAnmeldenScheme);
								nsmgr.AddNamespace(Elo2AnAbmeldenSchemeName, Elo2AnAbmeldenScheme);
								nsmgr.AddNamespace(Elo2AnmAgSchemeName, Elo2AnmAgScheme);
								nsmgr.AddNamespace(Elo2AnmAnSchemeName, Elo2AnmAnScheme);
								nsmgr.AddNamespace(Elo2DueWechselSchemeName, Elo2DueWechselScheme);

								string promSchemeName = Elsterlohn2SchemeName + ':';
								string anAnmeldenSchemeName = Elo2AnAnmeldenSchemeName + ':';
								string anAbmeldenSchemeName = Elo2AnAbmeldenSchemeName + ':';
								string dueWechselSchemeName = Elo2DueWechselSchemeName + ':';

								// Checks in the order registration, deregistration, change and
								// data retrieval. A tax type already taken from the header is
								// kept, because the payload only fills an empty taxType.
								XmlNode nodeElstam = nodeNdNutzdaten.SelectSingleNode(promSchemeName + ElsdatNdblckNdArbeitnehmerAn, nsmgr);
								if (nodeElstam == null) nodeElstam = nodeNdNutzdaten.SelectSingleNode(anAnmeldenSchemeName + ElsdatNdblckNdArbeitnehmerAn, nsmgr);
								if (nodeElstam != null) { if (String.IsNullOrEmpty(taxType)) taxType = ElsdatElstamAn; }
								else
								{
									nodeElstam = nodeNdNutzdaten.SelectSingleNode(promSchemeName + ElsdatNdblckNdArbeitnehmerAb, nsmgr);
									if (nodeElstam == null) nodeElstam = nodeNdNutzdaten.SelectSingleNode(anAbmeldenSchemeName + ElsdatNdblckNdArbeitnehmerAb, nsmgr);
									if (nodeElstam != null) { if (String.IsNullOrEmpty(taxType)) taxType = ElsdatElstamAb; }
									else
									{
										nodeElstam = nodeNdNutzdaten.SelectSingleNode(promSchemeName + ElsdatNdblckNdDueWechsel, nsmgr);
										if (nodeElstam == null) nodeElstam = nodeNdNutzdaten.SelectSingleNode(dueWechselSchemeName + ElsdatNdblckNdDueWechsel, nsmgr);
										if (nodeElstam != null) { if (String.IsNullOrEmpty(taxType)) taxType = ElsdatElstamUm; }
										else
										{
											// The data-retrieval payload is looked up under the
											// outer ELSTER prefix, not a Lohn2 prefix.
											nodeElstam = nodeNdNutzdaten.SelectSingleNode(nsmgr_scheme + ElsdatNdblckNdDatenabholung, nsmgr);
											if ((nodeElstam != null) && (String.IsNullOrEmpty(taxType))) taxType = ElsdatElstamAenListAbh;
										}
									}
								}
								// If no payload node was found, taxNr, taxId, year and code keep
								// the caller's values.
								if (nodeElstam != null) GetSingleElstamDataFields(nodeElstam, nsmgr, taxType, ref taxNr, ref taxId, ref year, ref code);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				StackFrame frame = new StackFrame();
				throw new ElsterException(String.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
			}
		}


		/// <summary>
		/// year and code start at -1 and stay there unless a usable date attribute is found. taxNr
		/// is changed only when its attribute exists.
		/// </summary>
		private static void GetSingleElstamDataFields(XmlNode nodeElstam, XmlNamespaceManager nsmgr, string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
		{
			year = -1;
			code = -1;
			if (taxType == ElsdatElstamAenListAbh)
			{
				// The V11 prefix is used only if the caller's manager already registered it;
				// otherwise the unprefixed name is used.
				string anfrageScheme = nsmgr.HasNamespace(ElsterSchemeNameV11) ? ElsterSchemeNameV11 + ':' : "";
				XmlNode nodeAnfrage = nodeElstam.SelectSingleNode(anfrageScheme + ElsdatNdblckNdAnfrage, nsmgr);
				if (nodeAnfrage != null)
				{
					XmlAttributeCollection nodeAnfrageAttributes = nodeAnfrage.Attributes;
					if (nodeAnfrageAttributes != null)
					{
						if (nodeAnfrageAttributes.GetNamedItem("agstnr") != null)
						{
							taxNr = nodeAnfrageAttributes.GetNamedItem("agstnr").InnerText;
						}
					}
				}
				// For change-list retrievals the year is the current year and the code is 19, the
				// same value GetYearAndCodeFromYyyyMmDdString assigns for an out-of-range month.
				year = DateTime.Now.Year;
				code = 19;
				return;
			}

			// Registers two more prefixes, named from the Lohn2 prefix plus "an" or "ab", whose
			// URIs add the registration or deregistration request path to the Lohn2 namespace.
			string nsmgr_schemeNamean = Elsterlohn2SchemeName + "an";
			string nsmgr_schemean = Elsterlohn2Scheme + "/ArbeitnehmerAnmeldenRequest";
			nsmgr.AddNamespace(nsmgr_schemeNamean, nsmgr_schemean);
			string nsmgr_schemean2 = nsmgr_schemeNamean + ':';
			string nsmgr_schemeNameab = Elsterlohn2SchemeName + "ab";
			string nsmgr_schemeab = Elsterlohn2Scheme + "/ArbeitnehmerAbmeldenRequest";
			nsmgr.AddNamespace(nsmgr_schemeNameab, nsmgr_schemeab);
			string nsmgr_schemeab2 = nsmgr_schemeNameab + ':';

			XmlAttributeCollection nodeElstamAttributes = nodeElstam.Attributes;
			if (nodeElstamAttributes != null)
			{
				if (nodeElstamAttributes.GetNamedItem("stnrAG") != null)
				{
					taxNr = nodeElstamAttributes.GetNamedItem("stnrAG").InnerText;
				}
				// refDatumAG is used only for change messages.
				if ((taxType == ElsdatElstamUm) && (nodeElstamAttributes.GetNamedItem("refDatumAG") != null))
				{
					GetYearAndCodeFromYyyyMmDdString(nodeElstamAttributes.GetNamedItem("refDatumAG").InnerText, ref year, ref code);
				}
			}
			XmlNode nodeArbeitnehmer = nodeElstam.SelectSingleNode(nsmgr_schemean2 + ElsdatNdblckNdArbeitnehmer, nsmgr);
			if (nodeArbeitnehmer == null) nodeArbeitnehmer = nodeElstam.SelectSingleNode(nsmgr_schemeab2 + ElsdatNdblckNdArbeitnehmer, nsmgr);
			if (nodeArbeitnehmer != null)
			{
				XmlAttributeCollection nodeElstamAttributes1 = nodeArbeitnehmer.Attributes;
				if (nodeElstamAttributes1 != null)
				{
					// Deregistrations read abmeldeDatum and all other types read
					// beschaeftigungsbeginn. This runs after refDatumAG, so when both exist this
					// date decides year and code.
					string tempName = "beschaeftigungsbeginn";
					if (taxType == ElsdatElstamAb) tempName = "abmeldeDatum";
					if (nodeElstamAttributes1.GetNamedItem(tempName) != null)
					{
						GetYearAndCodeFromYyyyMmDdString(nodeElstamAttributes1.GetNamedItem(tempName).InnerText, ref year, ref code);
					}
				}
			}

		}
		#endregion

		/// <summary>
		/// "20240315" gives year 2024 and code 3, and "20241315" gives 2024 and 19. "19991231", or
		/// any string not eight characters long, leaves both untouched. Non-digits throw
		/// FormatException from int.Parse, which the callers' catch blocks turn into
		/// ElsterException.
		/// </summary>
		private static void GetYearAndCodeFromYyyyMmDdString(string datum, ref int year, ref int code)
		{
			if (datum.Length != 8) return;
			int tempYear = int.Parse(datum.Substring(0, 4));
			if (tempYear >= 2000 && tempYear <= 2100)
			{
				year = tempYear;
				int tempMonth = int.Parse(datum.Substring(4, 2));
				if (tempMonth >= 1 && tempMonth <= 12)
				{
					code = tempMonth;
				}
				else
				{
					code = 19;
				}
			}
		}
		#region GetTaxDataQueryEntities

		/// <summary>
		/// Loads the rows for this tax type, year, code and company (passed as RESERVETEXT1) and
		/// loads each row's Data field separately. The raw text of each field is wrapped in an LSta
		/// element inside one LStaListe. With no rows, xmlData stays empty.
		/// </summary>
		private void GetTaxDataQueryEntitiesWithTaxTypeSinceYearCode(string companyGuid, TaxType taxType, int year, int code, out string xmlData)
		{
			xmlData = "";
			string taxTypeAsString = GetTaxTypeAsString(taxType);

			using (new EntityContextScope(SqLiteEntityContext))
			{
				QueryEntityAccessor<TaxDataSubsetQueryEntity> queryEntityAccessor = new QueryEntityAccessor<TaxDataSubsetQueryEntity>();
				SqlParameterCollection paramCollection = new SqlParameterCollection();
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, year));
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.CODE, code));
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, companyGuid));
				IList<TaxDataSubsetQueryEntity> queryEntityList = queryEntityAccessor.LoadEntities( paramCollection, TaxDataSubsetQueryEntity.Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode);

				if (queryEntityList.Count > 0)
				{
					try
					{
						StringBuilder taxData = new StringBuilder();
						taxData.Append("<LStaListe>");
						for (int count = 0; count < queryEntityList.Count; count++)
						{
							taxData.Append("<LSta>");
							string singleData = string.Empty;
							ExecGetField(queryEntityList[count].Guid, "Data", ref singleData);
							// The stored text is appended without escaping, so the list is
							// well-formed XML only if every stored value is itself an XML
							// fragment.
							taxData.Append(singleData);
							taxData.Append("</LSta>");
						}
						if (taxData.Length > 0)
						{
							taxData.Append("</LStaListe>");
							xmlData = taxData.ToString(0, taxData.Length);
						}
					}
					catch (OutOfMemoryException)
					{
						string msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name.ToString());
						Log.Trace(msg.Substring(0, 30));
					}
				}
			}
		}

		/// <summary>
		/// Same as GetTaxDataQueryEntitiesWithTaxTypeSinceYearCode, but it filters without a code
		/// and uses the payroll-date select.
		/// </summary>
		private void GetTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(string companyGuid, TaxType taxType, int year, out string xmlData)
		{
			xmlData = "";
			string taxTypeAsString = GetTaxTypeAsString(taxType);

			using (new EntityContextScope(SqLiteEntityContext))
			{
				QueryEntityAccessor<TaxDataSubsetQueryEntity> queryEntityAccessor = new QueryEntityAccessor<TaxDataSubsetQueryEntity>();
				SqlParameterCollection paramCollection = new SqlParameterCollection();
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, year));
				paramCollection.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, companyGuid));
				IList<TaxDataSubsetQueryEntity> queryEntityList = queryEntityAccessor.LoadEntities(paramCollection, TaxDataSubsetQueryEntity.Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate);

				if (queryEntityList.Count > 0)
				{
					try
					{
						StringBuilder taxData = new StringBuilder();
						taxData.Append("<LStaListe>");
						for (int count = 0; count < queryEntityList.Count; count++)
						{
							taxData.Append("<LSta>");
							string singleData = string.Empty;
							ExecGetField(queryEntityList[count].Guid, "Data", ref singleData);
							taxData.Append(singleData);
							taxData.Append("</LSta>");
						}
						if (taxData.Length > 0)
						{
							taxData.Append("</LStaListe>");
							xmlData = taxData.ToString(0, taxData.Length);
						}
					}
					catch (OutOfMemoryException)
					{
						string msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name.ToString());
						Log.Trace(msg.Substring(0, 30));
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns 0 when the count entity cannot be loaded.
		/// </summary>
		public int ExecGetTaxDataCount(bool oneYearAgo)
		{
			int tdCount = 0;
			using (new EntityContextScope(SqLiteEntityContext))
			{
				TaxDataCount transfers = oneYearAgo ? TaxDataCount.LoadEntityTaxDataCountOneYearAgo() : TaxDataCount.LoadEntityTaxDataCount();
				if (transfers != null)
				{
					tdCount = transfers.Anzahl;
				}
			}
			return tdCount;
		}

		/// <summary>
		/// Reads the whole configuration, adds or removes one entry in the semicolon-separated
		/// scale option list and writes the document back. Any exception is reported through
		/// errCode and errText instead of being thrown.
		/// </summary>
		internal void ExecChangeScaleOption(string scaleOption, bool set, out ErrorCode errCode, out string errText)
		{
			try
			{
				errCode = ErrorCode.NoError;
				errText = "";
				string configContent = string.Empty;
				ExecGetData(DataProviderActionType.ActionGetDataFromConfig, "", "", ref configContent);
				XmlDocument config = new XmlDocument();
				config.LoadXml(configContent);
				XmlNode elsterDaten = config.SelectSingleNode(ElsdatElsterDaten);
				// If the root or the central node is missing, the method returns without saving
				// and errCode stays NoError.
				if (elsterDaten == null) return;
				XmlNode zentrale = elsterDaten.SelectSingleNode(ElsdatZentrale);
				if (zentrale == null) return;
				XmlNode konfig = zentrale.SelectSingleNode(ElsdatKonfiguration);
				if (konfig != null)
				{
					XmlNode scaleOptionItem = konfig.SelectSingleNode(ElsdatScaleOption);
					if (scaleOptionItem != null)
					{
						string options = scaleOptionItem.InnerText;
						if (set)
						{
							// Presence is checked by substring, so an option contained in a longer
							// entry counts as already set.
							if (!options.Contains(scaleOption))
							{
								if (options != "") options += ";";
								options += scaleOption;
							}
						}
						else
						{
							// Removal is also by substring. For "A;B;C" without B the text becomes
							// "A;;C", and collapsing doubled separators gives "A;C".
							options = options.Replace(scaleOption, "");
							while (options.Contains(";;"))
							{
								options = options.Replace(";;", ";");
							}
							if (options == ";") options = "";
						}
						scaleOptionItem.InnerText = options;
					}
				}
				string taxNrOutput = string.Empty;
				string taxTypeOutput = string.Empty;
				string newestTransferReferenceOutput = string.Empty;
				string transferTicketOutput = string.Empty;
				// The configuration is saved even when the configuration node or the option node
				// is missing; in that case the content is unchanged. errCode and errText are then
				// whatever ExecSetData reports.
				configContent = config.OuterXml;
				ExecSetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, ref taxNrOutput, string.Empty, configContent, ref taxTypeOutput, ref errCode, ref newestTransferReferenceOutput, ref errText, ref transferTicketOutput);
			}
			catch (Exception ex)
			{
				// Any failure while reading, parsing or saving is reported as InvalidParameter,
				// with the exception message appended to the German text.
				errCode = ErrorCode.InvalidParameter;
				errText = "Die Skalenoption konnte nicht gespeichert werden.\nFehlermeldung: " + ex.Message;
			}
		}
		#endregion
	}
}
