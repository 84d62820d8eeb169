// Part of the stand-in for the maker's transmission program LxElster.exe (see Program.cs): the engine that
// works through the send queue. It does what the tax authority's servers would do only as far as ERiC's
// check goes: a case that passes the check counts as accepted, one that fails it as rejected with ERiC's texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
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
				Transmit(info);
			}
		}

		/// <summary>
		/// One case: ERiC's check, then the status, the result entry and the protocol (for an accepted case also
		/// ERiC's PDF protocol) in the data store, then the case leaves the send queue.
		/// </summary>
		public ITransmissionResult Transmit(TransmissionInfo info)
		{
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
			string date = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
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
				_dataServer.SetSingleTaxDataField(guid, "Protocol", Protocol("Fehler", check, rules), out errorCode, out errorText);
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
				_dataServer.SetSingleTaxDataField(guid, "Protocol", Protocol("Erfolg", check, new List<string> { "Transferticket " + ticket }), out errorCode, out errorText);
				StorePdfProtocol(guid, processed, ticket);
				_dataServer.SetStatus(guid, ElsterDbDeclarations.StatusIDs.Accepted, date, out errorCode, out errorText);
			}

			_dataServer.SetSingleTaxDataField(guid, "EricReturnCode", check.ErrorCode.ToString(CultureInfo.InvariantCulture), out errorCode, out errorText);
			_dataServer.SetResultEntry(guid, ResultEntry(date, result), Creator, "ResultEntry", out errorCode, out errorText);
			Dequeue(info.Guid);

			info.ResultCallback?.Invoke(result);
			return result;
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
		/// The protocol the data store keeps for the case: ERiC's answer in plain words.
		/// </summary>
		private static string Protocol(string outcome, IProcessResult check, IEnumerable<string> lines)
		{
			var builder = new StringBuilder();
			builder.Append("<Protokoll><Ergebnis>").Append(outcome).Append("</Ergebnis>");
			builder.Append("<Code>").Append(check.ErrorCode.ToString(CultureInfo.InvariantCulture)).Append("</Code>");
			builder.Append("<Text>").Append(SecurityElement.Escape(check.ErrorText ?? string.Empty)).Append("</Text>");
			foreach (string line in lines)
				builder.Append("<Zeile>").Append(SecurityElement.Escape(line)).Append("</Zeile>");
			return builder.Append("</Protokoll>").ToString();
		}

		private static string ResultEntry(string date, ITransmissionResult result)
		{
			var failure = result as PlausibilityFailure;
			string text = failure == null ? "Übertragung erfolgreich" : "Übertragung abgewiesen: " + failure.ErrorMessage;
			return string.Format(CultureInfo.InvariantCulture, "<Entry date=\"{0}\" creator=\"{1}\">{2}</Entry>", date, Creator, SecurityElement.Escape(text))
				+ (string.IsNullOrEmpty(result.ElsterInfo) ? string.Empty : "<ElsterInfo>" + SecurityElement.Escape(result.ElsterInfo) + "</ElsterInfo>");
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
