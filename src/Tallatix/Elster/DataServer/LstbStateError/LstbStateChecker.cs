/*
 * Finds LStB tax cases that the data server lists as Accepted but whose stored protocol carries
 * DTStatus code "3", resets them to Delayed and keeps their GUIDs in a list persisted by
 * LstbStateErrorCaseList. One registry string under RegKeyShowLstbHasWrongStates drives the flow:
 * while it is neither "0" nor "1", CheckTaxCases scans every case and then writes "1" (cases
 * found, list saved) or "0". Init must run before any other member, because it builds the list and
 * stores the data server that every query uses. Afterwards the notification and message flags and
 * CheckErroneousCases compare the list with current case states, and CheckErroneousCases prunes
 * the list and calls DeactivateChecker once it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;

using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.Elster.DbUtilities;

namespace Tallatix.Elster.DataServer.LstbStateError
{
  /// <summary>
  /// Checker for doubtful LSTB-Cases which have a wrong state.
  /// </summary>
  [ComVisible(true)]
  [Guid("F6541284-78FC-4479-A24A-6755E23A23E5")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(ILstbStateChecker))]
  public class LstbStateChecker : ILstbStateChecker
  {
    /// <summary>
    /// Builds the error list, which is loaded from disk only when CorruptedLstbCasesExist reports
    /// true and otherwise starts empty with any old file deleted, then stores the server used by
    /// every later query.
    /// </summary>
    public void Init(IElsterDataServer elsterDataServer)
    {
      LstbStateErrorCases = LstbStateErrorCaseList.Init(StorageDataPath, CorruptedLstbCasesExist);
      ElsterDataServer = elsterDataServer;
    }

    private const string TaxCaseStateAccepted = "Accepted";
    private const string TaxCaseStateRejected = "Rejected";
    private const string TaxCaseStateDelayed = "Delayed";

    private const string TaxTypeLstb = "LStB";

    /// <summary>
    /// One registry string serves as a three-way switch: "0" and "1" mean the scan has already run,
    /// and any other value means it is still due.
    /// </summary>
    private const string RegKeyShowLstbHasWrongStates = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\ShowLstbHasWrongStates";

    private IElsterDataServer ElsterDataServer { get; set; }

    private LstbStateErrorCaseList LstbStateErrorCases { get; set; }

    public bool NeedToShowNotification
    {
      get
      {
        if (!CorruptedLstbCasesExist)
        {
          return false;
        }

        // The GUIDs are matched as strings from Guid.ToString(), which are lowercase and
        // hyphenated, and HashSet<string> compares them ordinally and case-sensitively, so an
        // entity GUID matches only in that exact form.
        var lstbErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()));
        var needToShowNotification = ElsterDataServer.GetProminentTaxDataFieldList()
          .Where(taxDataEntity => taxDataEntity.Status == TaxCaseStateDelayed && taxDataEntity.TaxType == TaxTypeLstb &&
                                  lstbErrorCases.Contains(taxDataEntity.Guid)).Any();
        return needToShowNotification;
      }
    }

    /// <summary>
    /// This is the same lookup as NeedToShowNotification but it looks for listed LStB cases that
    /// are now Rejected instead of Delayed.
    /// </summary>
    public bool NeedToShowMessage
    {
      get
      {
        if (!CorruptedLstbCasesExist)
        {
          return false;
        }

        var lstbErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()));
        var needToShowMessage = ElsterDataServer.GetProminentTaxDataFieldList()
          .Any(taxDataEntity => taxDataEntity.Status == TaxCaseStateRejected && taxDataEntity.TaxType == TaxTypeLstb &&
                                lstbErrorCases.Contains(taxDataEntity.Guid));
        return needToShowMessage;
      }
    }

    public bool CheckTaxCases()
    {
      // After a finished scan the registry holds "0" or "1", so the scan runs only once and later
      // calls return false.
      if (!LstbStateCheckNecessary)
      {
        return false;
      }

      var taxCases = ElsterDataServer.GetProminentTaxDataFieldList();
      var foundWrongState = false;

      using (var progress = new ProgressForm())
      {
        progress.SetBarMaximum(taxCases.Count);
        progress.Show();

        foreach (var taxCase in taxCases)
        {
          // Using |= instead of || keeps NeedToFixProtocolState called for every case, so each
          // wrong case is reset and recorded and the progress bar steps once per case.
          foundWrongState |= NeedToFixProtocolState(taxCase);
          progress.PerformBarStep();
        }
      }

      // The list file is written only when something was found, but the registry is set in both
      // branches so the scan is not repeated.
      if (foundWrongState)
      {
        SetRegKeyHasWrongState(true);
        LstbStateErrorCases.ToXml();
      }
      else
      {
        SetRegKeyHasWrongState(false);
      }

      return foundWrongState;
    }

    /// <summary>
    /// As an iterator, this method does nothing until it is enumerated, and the pruning, file
    /// rewrite and deactivation at its end run only if the caller enumerates it to the end. Only
    /// Rejected cases are yielded, while Delayed ones stay in the list.
    /// </summary>
    public IEnumerable<ProminentTaxDataFieldsQueryEntity> CheckErroneousCases()
    {
      if (!CorruptedLstbCasesExist)
      {
        yield break;
      }

      // The GUIDs are copied into a separate set first because the Where below is lazy and is
      // evaluated inside the foreach, after Guids.Clear has emptied the list.
      var lstbErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()) );
      var taxCasesWithWrongState = ElsterDataServer.GetProminentTaxDataFieldList()
        .Where(delegate(ProminentTaxDataFieldsQueryEntity taxDataEntity)
        {            
          if (taxDataEntity.Status == TaxCaseStateRejected || taxDataEntity.Status == TaxCaseStateDelayed)
          {            
            if (taxDataEntity.TaxType == TaxTypeLstb)
            {
              return lstbErrorCases.Contains(taxDataEntity.Guid);
            }             
          }

          return false;
        });

      var size = LstbStateErrorCases.Guids.Count;

      // The list is rebuilt with only the listed cases that are still Rejected or Delayed, so
      // GUIDs whose cases have since changed state drop out.
      LstbStateErrorCases.Guids.Clear();
      foreach (var taxDataEntity in taxCasesWithWrongState)
      {
        LstbStateErrorCases.Guids.Add(Guid.Parse(taxDataEntity.Guid));

        if (taxDataEntity.Status == TaxCaseStateRejected)
        {
          yield return taxDataEntity;
        }
      }

      // For example, with 3 GUIDs before and 0 left the checker is deactivated, with 2 left the
      // file is rewritten, and with 3 left nothing is saved.
      if (LstbStateErrorCases.Guids.Count == 0)
      {
        DeactivateChecker();
      }
      else if (LstbStateErrorCases.Guids.Count != size)
      {
        LstbStateErrorCases.ToXml();
      }
    }

    /// <summary>
    /// Deleting the file and writing "0" leaves LstbStateCheckNecessary false, so CheckTaxCases
    /// will not scan again.
    /// </summary>
    public void DeactivateChecker()
    {
      LstbStateErrorCases.RemoveDataFile();
      RegUtil.SetRegString(RegKeyShowLstbHasWrongStates, "0");
    }

    public void ShowNotification(IntPtr parentWnd, bool modal)
    {
      var box = new LstbStateErrorMessageBox();
      box.SetHeader("Korrektur nach ELSTER Datenprüfung");
      box.SetMessage(@"<p>In Ihrem Datenbestand wurden Lohnsteuerbescheinigungen mit dem Status ""Erfolgreich verarbeitet"" ermittelt, die jedoch zum Zeitpunkt der Protokollabholung noch nicht verarbeitet waren. </p>" +
                      @"<p>Für diese Vorgänge wurde daher der Status korrigiert. Sie stehen jetzt wieder im Ausgangskorb zur Protokollabholung bereit (Status gelb).</p>" +
                      @"<p><b>Fordern Sie die Protokolle dieser Vorgänge kurzfristig erneut an.</b></p>" +
                      @"<p>Weitere wichtige Hinweise zu diesem Thema finden Sie <a target=""_blank"" href=""https://support.example/support/fromproduct?product=09002&amp;page=faq&amp;elementid=000000000081146"">hier</a>.</p>");
      // A modal call ignores parentWnd. For a modeless box, Control.FromHandle gives an owner only
      // when the handle belongs to a .NET control, and otherwise returns null and the box shows
      // without an owner.
      if (modal)
      {
        box.ShowDialog();
      }
      else if (parentWnd != IntPtr.Zero)
      {
        box.Show(Control.FromHandle(parentWnd));
      }
      else
      {
        box.Show();
      }
    }

    public bool IsLstbStateErrorCase(Guid guid)
    {
      return LstbStateErrorCases.Guids.Contains(guid);
    }

    /// <summary>
    /// The filters run from cheapest to most expensive: type and status first, then GUID parsing,
    /// the delivery date, the date cutoff, and last the protocol fetch and parse. Any failure
    /// counts as "nothing to fix".
    /// </summary>
    private bool NeedToFixProtocolState(ProminentTaxDataFieldsQueryEntity taxDataEntity)
    {
      if (!LstbStateCheckNecessary)
      {
        return false;
      }

      if (taxDataEntity.TaxType != TaxTypeLstb || taxDataEntity.Status != TaxCaseStateAccepted)
      {
        return false;
      }

      Guid guid;
      if (!Guid.TryParse(taxDataEntity.Guid, out guid))
      {
        return false;
      }

      var dateDelivered = GetDateDelivered(guid);
      if (dateDelivered == null)
      {
        return false;
      }

      // Deliveries earlier than the fixed cutoff in IgnoreOldCase are skipped without reading
      // their protocol.
      if (IgnoreOldCase((DateTime)dateDelivered))
      {
        return false;
      }

      var protocol = GetProtocol(guid);
      // A GUID is recorded only when the protocol is non-empty, its code is "3" and the status
      // reset succeeded. A case whose reset fails stays Accepted and is not listed.
      if (!string.IsNullOrEmpty(protocol) && ProtocolWithWrongState(protocol) && FixProtocolState(guid, (DateTime)dateDelivered))
      {
        LstbStateErrorCases.Guids.Add(guid);
        return true;
      }
      
      return false;
    }

    private bool FixProtocolState(Guid guid, DateTime dateDelivered)
    {
      ErrorCode errcode;
      string errmsg;

      // Delayed is written back with the original delivery timestamp, formatted in the same
      // yyyyMMddHHmmss form that GetDateDelivered parsed.
      ElsterDataServer.SetStatus(guid.ToString(),
        StatusIDs.Delayed,
        dateDelivered.ToString("yyyyMMddHHmmss"),
        out errcode, out errmsg);

      return errcode == ErrorCode.NoError;
    }

    private string GetProtocol(Guid guid)
    {
      return LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(DataServerProvider.GetProtocol(ElsterDataServer, guid));
    }
    
    private static bool ProtocolWithWrongState(string protocol)
    {
      // Malformed XML or a missing node or attribute gives null here, which counts as a correct
      // state.
      var status = GetStatus(protocol);

      return !string.IsNullOrEmpty(status) && status.Equals("3");
    }

    private static void SetRegKeyHasWrongState(bool value)
    {
      RegUtil.SetRegString(RegKeyShowLstbHasWrongStates, (value ? "1" : "0"));
    }
    
    private static string GetStatus(string protocol)
    {
      const string XMLNS = "ns:";
      const string NAMESPACE = "http://www.elster.de/2002/XMLSchema";
      // The path starts at Elster/DatenTeil and uses // to reach Protokoll and then DTStatus at
      // any depth below it, all in the ELSTER schema namespace bound to the prefix "ns".
      const string XmlDtStatus = XMLNS + "Elster/" + XMLNS + "DatenTeil//" + XMLNS + "Protokoll//" + XMLNS + "DTStatus";
      const string XmlCodeAttribute = "code";

      var xmlDoc = new XmlDocument();
      try
      {
        xmlDoc.LoadXml(protocol);
      }
      catch (XmlException)
      {
        return null;
      }

      var namespaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
      namespaceMgr.AddNamespace("ns", NAMESPACE);
      
      var statusNode = xmlDoc.SelectSingleNode(XmlDtStatus, namespaceMgr);
      if (statusNode != null && statusNode.Attributes != null)
      {
        var status = statusNode.Attributes[XmlCodeAttribute];
        if (status != null)
        {
          return status.Value;
        }
      }
      return null;
    }

    private static bool IgnoreOldCase(DateTime dateDelivered)
    {
      return dateDelivered < new DateTime(2014, 6, 1);
    }

    private static bool LstbStateCheckNecessary
    {
      get
      {
        var value = RegUtil.GetRegString(RegKeyShowLstbHasWrongStates);
        return !value.Equals("0") && !value.Equals("1");
      }
    }

    private static bool CorruptedLstbCasesExist
    {
      // RegUtil.GetRegValue reads this as a boolean with false as the default, and the result
      // decides whether Init loads the file and whether the queries return anything.
      get { return RegUtil.GetRegValue(RegKeyShowLstbHasWrongStates, false); }
    }

    private static string StorageDataPath
    {
      get { return Helper.GetElsterDatenPath(); }
    }

    private DateTime? GetDateDelivered(Guid guid)
    {
      string dateDeliveredStr;
      ElsterDataServer.GetField(guid.ToString(),
        "DateDelivered",
        out dateDeliveredStr);

      DateTime dateDelivered;
      // This needs exactly the 14-digit yyyyMMddHHmmss form in invariant culture. An empty or
      // malformed value yields null and the case is skipped.
      if (DateTime.TryParseExact(dateDeliveredStr, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateDelivered))
      {
        return dateDelivered;
      }
      return null;
    }
  }
}
