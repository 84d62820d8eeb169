// Part of the stand-in for the maker's transmission program LxElster.exe (see Program.cs): the engine that
// works through the send queue. It does what the tax authority's servers would do only as far as ERiC's
// check goes: a case that passes the check counts as accepted, one that fails it as rejected with ERiC's texts;
// an LStB that passes waits for its protocol, which a later run fetches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.LstbStateChecker;
using Lannetra.Components.Elster.Transmission.Result;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAccess.ElsterBearbeiteVorgang;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace LxElster
{
	public class TransmissionEngine
	{
		public const string Creator = "LxElster";
		public const string TestNotice = "Die Daten wurden als Testfall übermittelt (Testmerker) und werden von der Finanzverwaltung nicht verarbeitet.";

		private readonly IDataServer _dataServer;

		public TransmissionEngine(IDataServer dataServer)
		{
			_dataServer = dataServer;
		}

		/// <summary>
		/// The cases of the send queue (configuration, SendCase/GUID) whose kind a transmission knows.
		/// </summary>
		public IList<TransmissionInfo> ReadQueue()
		{
			var cases = new List<TransmissionInfo>();
			foreach (string text in QueuedGuids())
			{
				Guid guid;
				if (!Guid.TryParse(text, out guid) || cases.Any(c => c.Guid == guid))
					continue;

				ElsterDbDeclarations.TaxType taxType;
				string taxTypeText;
				_dataServer.GetTaxType(guid.ToString(), out taxType, out taxTypeText);
				SendCaseType? type = GetSendCaseType(taxType);
				if (type == null)
				{
					Console.Error.WriteLine("LxElster: {0} ({1}) wird nicht übertragen: unbekannte Steuerart.", guid, taxTypeText);
					continue;
				}

				cases.Add(new TransmissionInfo
				{
					Guid = guid,
					AppId = ApplicationId.LxElster,
					Type = type.Value,
					Company = Field(guid, "Firma1"),
					TaxablePeriodDetails = new TaxablePeriod(ToInt(Field(guid, "Year")), ToInt(Field(guid, "Code"))),
					IsTestTransmission = TaxData(guid).Contains("Testmerker>"),
					TransferTicket = Field(guid, "TransferTicket"),
					DateSupplied = ToDate(Field(guid, "DateSupplied"))
				});
			}
			return cases;
		}

		/// <summary>
		/// The send queue's GUIDs in their order.
		/// </summary>
		private IEnumerable<string> QueuedGuids()
		{
			string guids, config;
			_dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, string.Empty, out guids, string.Empty, out config);
			var document = new XmlDocument();
			if (!string.IsNullOrEmpty(config))
				document.LoadXml(config);
			return document.SelectNodes("//Zentrale/SendCase/GUID").Cast<XmlNode>().Select(n => n.InnerText).ToList();
		}

		/// <summary>
		/// Takes a transmitted case out of the send queue: the queue is stored again without it.
		/// </summary>
		private void Dequeue(Guid guid)
		{
			IEnumerable<string> rest = QueuedGuids().Where(g => !string.Equals(g, guid.ToString(), StringComparison.OrdinalIgnoreCase));
			_dataServer.SetListOfSendCases("<SendCase>" + string.Concat(rest.Select(g => "<GUID>" + g + "</GUID>")) + "</SendCase>");
		}

		/// <summary>
		/// Runs the cases one after the other. announce hands each case to the dialog before it starts (the
		/// dialog then sets the callbacks); progress and result go to the callbacks that are set.
		/// </summary>
		public void Run(IEnumerable<TransmissionInfo> cases, Action<ITransmissionInfo> announce)
		{
			foreach (TransmissionInfo info in cases)
			{
				announce(info);
				try
				{
					Transmit(info);
				}
				catch (Exception ex)
				{
					// one case's fault fails that case only: the run goes on with the next
					Console.Error.WriteLine("LxElster: {0} ({1}) fehlgeschlagen: {2}", info.Guid, info.Type, ex.Message);
					ElsterDbDeclarations.ErrorCode errorCode;
					string errorText;
					string date = Now();
					_dataServer.SetStatus(info.Guid.ToString(), ElsterDbDeclarations.StatusIDs.Rejected, date, out errorCode, out errorText);
					Finish(info, date, new TransmissionFailure { ErrorMessage = ex.Message, ElsterInfo = string.Empty }, "Übertragung fehlgeschlagen: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// One case: ERiC's check, then the status, the result entry and the protocol (for an accepted case also
		/// ERiC's PDF protocol) in the data store, then the case leaves the send queue.
		/// </summary>
		public ITransmissionResult Transmit(TransmissionInfo info)
		{
			if (info.Type == SendCaseType.LohnsteuerbescheinigungJahr)
				return TransmitLstb(info);
			string guid = info.Guid.ToString();
			Report(info, TransmissionStep.Preparation);

			// the check leaves the case as ERiC processed it (repaired) in the document
			var processed = new XmlDocument();
			processed.LoadXml(XmlUtils.SetUtf8Declaration(TaxData(info.Guid)));
			IProcessResult check;
			using (var ericAccess = new EricAccess())
			{
				check = new ElsterExecuteOperation(ericAccess).ElsterValidate(processed);
			}

			ITransmissionResult result;
			string date = Now();
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorText;
			List<string> rules = Items<IFehlerRegelpruefungTyp>(check).Select(r => r.FachlicheFehlerId + ": " + r.Text).ToList();
			if (check.ErrorCode != 0)
			{
				result = new PlausibilityFailure
				{
					ErrorCode = check.ErrorCode.ToString(CultureInfo.InvariantCulture),
					ErrorMessage = check.ErrorText,
					Explanation = string.Join(Environment.NewLine, rules),
					ElsterInfo = string.Empty
				};
				_dataServer.SetSingleTaxDataField(guid, "Protocol", Protocol("Fehler", check.ErrorCode, check.ErrorText, rules), out errorCode, out errorText);
				_dataServer.SetStatus(guid, ElsterDbDeclarations.StatusIDs.Rejected, date, out errorCode, out errorText);
			}
			else
			{
				Report(info, TransmissionStep.Transmission);
				string ticket = "LX" + info.Guid.ToString("N").Substring(0, 16).ToUpperInvariant();
				Report(info, TransmissionStep.ProtocolRetrieval);
				// the notices of the answer: ERiC's hints, and for a test case that it is not processed
				IEnumerable<string> notices = Items<HinweisTyp>(check).Select(h => h.Text);
				if (info.IsTestTransmission)
					notices = notices.Concat(new[] { TestNotice });
				result = new TransmissionSuccess { ElsterInfo = string.Join(Environment.NewLine, notices) };
				_dataServer.SetSingleTaxDataField(guid, "TransferTicket", ticket, out errorCode, out errorText);
				_dataServer.SetSingleTaxDataField(guid, "Protocol", Protocol("Erfolg", check.ErrorCode, check.ErrorText, new List<string> { "Transferticket " + ticket }), out errorCode, out errorText);
				StorePdfProtocol(guid, processed, ticket);
				_dataServer.SetStatus(guid, ElsterDbDeclarations.StatusIDs.Accepted, date, out errorCode, out errorText);
			}

			_dataServer.SetSingleTaxDataField(guid, "EricReturnCode", check.ErrorCode.ToString(CultureInfo.InvariantCulture), out errorCode, out errorText);
			var failure = result as PlausibilityFailure;
			return Finish(info, date, result, failure == null ? "Übertragung erfolgreich" : "Übertragung abgewiesen: " + failure.ErrorMessage);
		}

		/// <summary>
		/// An LStB (012 neither checks nor sends this kind): sent through ERiC with its own data under the data kind
		/// 012 names for it. A sent one waits for its protocol (Delayed, with ticket and date); one that ERiC refuses
		/// is rejected with ERiC's reason. A Delayed one queued again is the protocol fetch: its protocol in the
		/// layout 016 reads, from the processing of its data, and the status 016 maps that protocol to.
		/// </summary>
		private ITransmissionResult TransmitLstb(TransmissionInfo info)
		{
			string guid = info.Guid.ToString();
			bool fetch = Field(info.Guid, "Status") == ElsterDbDeclarations.StatusIDs.Delayed.ToString();
			Report(info, TransmissionStep.Preparation);
			string answer;
			EricFehlerCode code;
			using (var ericAccess = new EricAccess())
			{
				code = ericAccess.Eric.NativeBindings.EricBearbeiteVorgang(TaxData(info.Guid), ElsterExecuteOperation.GetTaxTypeAndVersion(null, new TaxCaseIdentifier { ElsterTaxType = ElsterTaxType.LStB }),
					EricBearbeitung.Validierung, null, null, null, out answer, out _);
			}
			Report(info, TransmissionStep.Transmission);

			ITransmissionResult result;
			string text, date = Now();
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorText;
			if (fetch)
			{
				Report(info, TransmissionStep.ProtocolRetrieval);
				XNamespace elster = "http://www.elster.de/2002/XMLSchema";
				text = code == EricFehlerCode.Successful ? "Die Daten wurden verarbeitet." : "Die Daten wurden mit Fehlern verarbeitet: " + answer;
				string protocol = new XElement(elster + "Elster",
					new XElement(elster + "TransferHeader", new XAttribute("version", "8"), new XElement(elster + "Verfahren", "ElsterLohn"), new XElement(elster + "DatenArt", "LStB"),
						new XElement(elster + "Vorgang", "send-NoSig"), new XElement(elster + "TransferTicket", info.TransferTicket)),
					new XElement(elster + "DatenTeil", new XElement(elster + "Nutzdatenblock", new XElement(elster + "Nutzdaten", new XElement(elster + "Protokoll",
						new XElement(elster + "DTStatus", new XAttribute("code", code == EricFehlerCode.Successful ? "1" : "2"), text))))))
					.ToString(SaveOptions.DisableFormatting);
				ElsterDbDeclarations.StatusIDs status = LstbProtocolStateRepairer.Create(protocol).ProtocolState;
				result = status == ElsterDbDeclarations.StatusIDs.Accepted ? new TransmissionSuccess { ElsterInfo = string.Empty }
					: status == ElsterDbDeclarations.StatusIDs.Delayed ? new ProtocolPendingFailure { ElsterInfo = string.Empty }
					: (ITransmissionResult)new LstbProtocolFailure { ErrorMessage = answer, ElsterInfo = string.Empty };
				text = "Protokoll abgeholt: " + text;
				_dataServer.SetSingleTaxDataField(guid, "Protocol", protocol, out errorCode, out errorText);
				// the data was delivered when it was sent: the fetch keeps that date
				_dataServer.SetStatus(guid, status, Field(info.Guid, "DateDelivered"), out errorCode, out errorText);
			}
			else if (code != EricFehlerCode.Successful)
			{
				result = new XmlDataFailure { ErrorCode = ((int)code).ToString(CultureInfo.InvariantCulture), ErrorMessage = answer, ElsterInfo = string.Empty };
				text = "Übertragung abgewiesen: " + answer;
				_dataServer.SetSingleTaxDataField(guid, "Protocol", Protocol("Fehler", (int)code, answer, new string[0]), out errorCode, out errorText);
				_dataServer.SetStatus(guid, ElsterDbDeclarations.StatusIDs.Rejected, date, out errorCode, out errorText);
			}
			else
			{
				string ticket = "LX" + info.Guid.ToString("N").Substring(0, 16).ToUpperInvariant();
				result = new ProtocolPendingFailure { ElsterInfo = string.Empty };
				text = "Übertragen mit Transferticket " + ticket + ", das Protokoll steht noch aus";
				_dataServer.SetSingleTaxDataField(guid, "TransferTicket", ticket, out errorCode, out errorText);
				_dataServer.SetStatus(guid, ElsterDbDeclarations.StatusIDs.Delayed, date, out errorCode, out errorText);
			}
			_dataServer.SetSingleTaxDataField(guid, "EricReturnCode", ((int)code).ToString(CultureInfo.InvariantCulture), out errorCode, out errorText);
			return Finish(info, date, result, text);
		}

		/// <summary>
		/// The end of a case: its result entry, out of the send queue, the result to the dialog.
		/// </summary>
		private ITransmissionResult Finish(TransmissionInfo info, string date, ITransmissionResult result, string text)
		{
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorText;
			_dataServer.SetResultEntry(info.Guid.ToString(), ResultEntry(date, text, result.ElsterInfo), Creator, "ResultEntry", out errorCode, out errorText);
			Dequeue(info.Guid);

			info.ResultCallback?.Invoke(result);
			return result;
		}

		private static string Now()
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The PDF protocol of a transmitted case: ERiC's print (no preview) of the processed case, whose transfer
		/// header carries the ticket of the answer, stored through the data server (PdfProtocol reads the file).
		/// </summary>
		private void StorePdfProtocol(string guid, XmlDocument processed, string ticket)
		{
			XmlNode header = processed.SelectSingleNode("//*[local-name()='TransferHeader']");
			XmlElement element = processed.CreateElement("TransferTicket", header.NamespaceURI);
			element.InnerText = ticket;
			header.InsertAfter(element, header.SelectSingleNode("*[local-name()='Vorgang']"));
			string dataKind = ElsterExecuteOperation.GetTaxTypeAndVersion(processed, new TaxTypeIdent().GetTaxCaseIdentifierFieldsOfTaxData(processed));

			string pdf = Path.Combine(Path.GetTempPath(), guid + ".pdf");
			EricFehlerCode code;
			string answer, serverAnswer;
			using (var ericAccess = new EricAccess())
			{
				code = ericAccess.Eric.NativeBindings.EricBearbeiteVorgang(processed.OuterXml, dataKind, EricBearbeitung.EricVorschauDrucken,
					new EricDruckParameter { Vorschau = 0, ErsteSeite = 0, PdfName = pdf }, null, null, out answer, out serverAnswer);
			}
			if (code != EricFehlerCode.Successful)
			{
				Console.Error.WriteLine("LxElster: kein PDF-Protokoll für {0}: ERiC {1} {2}", guid, (int)code, answer);
				return;
			}
			ElsterDbDeclarations.ErrorCode errorCode;
			string errorText;
			_dataServer.SetSingleTaxDataField(guid, "PdfProtocol", pdf, out errorCode, out errorText);
			File.Delete(pdf);
		}

		/// <summary>
		/// The tax data (RealData) of a case in the ELSTER namespace version that ERiC checks.
		/// </summary>
		private string TaxData(Guid guid)
		{
			string stored;
			_dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, "<GuidList><GUID>" + guid + "</GUID></GuidList>", out _, string.Empty, out stored, ElsterDbDeclarations.ElsterNamespaceVersion.V11);
			var document = new XmlDocument();
			document.LoadXml(stored);
			return document.SelectSingleNode("//RealData")?.InnerXml ?? string.Empty;
		}

		private static void Report(ITransmissionInfo info, TransmissionStep step)
		{
			info.ProgressCallback?.Invoke(step);
		}

		private static IEnumerable<T> Items<T>(IProcessResult check)
		{
			var answer = check.ServerResult as IEricBearbeiteVorgang;
			return answer?.Items()?.OfType<T>() ?? Enumerable.Empty<T>();
		}

		/// <summary>
		/// The protocol the data store keeps for the case: ERiC's answer in plain words. The texts are escaped as
		/// XML text only (quotes stay as ERiC wrote them): the data server escapes each '&' once more unless it
		/// starts "&amp;", so an entity such as "&apos;" would show as written.
		/// </summary>
		private static string Protocol(string outcome, int code, string text, IEnumerable<string> lines)
		{
			return new XElement("Protokoll", new XElement("Ergebnis", outcome), new XElement("Code", code.ToString(CultureInfo.InvariantCulture)),
				new XElement("Text", text ?? string.Empty), lines.Select(l => new XElement("Zeile", l))).ToString(SaveOptions.DisableFormatting);
		}

		private static string ResultEntry(string date, string text, string elsterInfo)
		{
			return new XElement("Entry", new XAttribute("date", date), new XAttribute("creator", Creator), text).ToString(SaveOptions.DisableFormatting)
				+ (string.IsNullOrEmpty(elsterInfo) ? string.Empty : new XElement("ElsterInfo", elsterInfo).ToString(SaveOptions.DisableFormatting));
		}

		private string Field(Guid guid, string name)
		{
			string value;
			_dataServer.GetField(guid.ToString(), name, out value);
			return value ?? string.Empty;
		}

		private static int ToInt(string text)
		{
			int value;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		private static DateTime ToDate(string text)
		{
			DateTime value;
			return DateTime.TryParseExact(text, new[] { "yyyyMMddHHmmss", "yyyyMMdd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
				? value : DateTime.Today;
		}

		/// <summary>
		/// The send case kind of a stored tax type; null for kinds no transmission handles here.
		/// </summary>
		public static SendCaseType? GetSendCaseType(ElsterDbDeclarations.TaxType taxType)
		{
			switch (taxType)
			{
				case ElsterDbDeclarations.TaxType.UstVa: return SendCaseType.UmsatzsteuerAnmeldung;
				case ElsterDbDeclarations.TaxType.LstA: return SendCaseType.LohnsteuerAnmeldung;
				case ElsterDbDeclarations.TaxType.LstB: return SendCaseType.LohnsteuerbescheinigungJahr;
				case ElsterDbDeclarations.TaxType.UstDv: return SendCaseType.Dauerfristverlängerung;
				case ElsterDbDeclarations.TaxType.Zm: return SendCaseType.ZusammenfassendeMeldung;
				case ElsterDbDeclarations.TaxType.Ebilanz: return SendCaseType.EBilanz;
				case ElsterDbDeclarations.TaxType.EueR: return SendCaseType.EuerFinanzamt;
				case ElsterDbDeclarations.TaxType.ElstamAn: return SendCaseType.ELStAMAnmeldung;
				case ElsterDbDeclarations.TaxType.ElstamAb: return SendCaseType.ELStAMAbmeldung;
				case ElsterDbDeclarations.TaxType.ElstamUm: return SendCaseType.ELStAMUmmeldung;
				case ElsterDbDeclarations.TaxType.UstE: return SendCaseType.Umsatzsteuererklärung;
				default: return null;
			}
		}
	}
}
