/*
 * Scans all tax cases for LStB entries marked Accepted whose stored protocol carries a DTStatus
 * code of "3". It switches each one to Delayed and records its GUID in a list persisted on disk.
 * The registry string RegKeyShowLstbHasWrongStates gates the work: any value other than "0" or "1"
 * means the scan still has to run, and after a scan it is set to "1" if any case was changed, else
 * "0". Init must run first, because it loads the list and sets the data server that every other
 * member uses. Afterwards the notification and message properties and CheckErroneousCases match
 * the recorded GUIDs against the cases' current statuses.
 */
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;
using Lannetra.Components.ElsterUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Lannetra.Components.Elster.LstbStateChecker
{
    /// <summary>
    /// Exposed to COM with no generated class interface; clients reach it through
    /// ILstbStateChecker.
    /// </summary>
    [ComVisible(true)]
    [Guid("F6541284-78FC-4479-A24A-6755E23A23E5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ILstbStateChecker))]
    public class LstbStateChecker : ILstbStateChecker
    {
        public void Init(IDataServer elsterDataServer)
        {
            // The list is read from disk only when the registry reports corrupted cases; otherwise
            // a fresh list is created and any leftover file is deleted.
            LstbStateErrorCases = LstbStateErrorCaseList.Init(StorageDataPath, CorruptedLstbCasesExist);
            ElsterDataServer = elsterDataServer;
        }

        #region INotificationProvider Members

        public bool NeedToShowNotification
        {
            get
            {
                if (!CorruptedLstbCasesExist)
                    return false;

                // Guid.ToString gives the lowercase hyphenated form, and this HashSet compares
                // strings case-sensitively, so entity GUID strings match only in that same form.
                var lbstErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()));

                // True when a recorded case is still Delayed, that is, waiting for its protocol to
                // be fetched again.
                return ElsterDataServer
                    .GetProminentTaxDataFieldList()
                    .Where(taxDataEntity => taxDataEntity.Status == "Delayed" &&
                                            taxDataEntity.TaxType == "LStB" &&
                                            lbstErrorCases.Contains(taxDataEntity.Guid))
                    .Any();
            }
        }

        public bool NeedToShowMessage
        {
            get
            {
                if (!CorruptedLstbCasesExist)
                    return false;

                var lbstErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()));

                // Same filter as NeedToShowNotification, but looks for recorded cases that have
                // since come back Rejected.
                return ElsterDataServer
                    .GetProminentTaxDataFieldList()
                    .Where(taxDataEntity => taxDataEntity.Status == "Rejected" &&
                                            taxDataEntity.TaxType == "LStB" &&
                                            lbstErrorCases.Contains(taxDataEntity.Guid))
                    .Any();
            }
        }

        public bool CheckTaxCases()
        {
            // Once the registry holds "0" or "1" the scan is skipped and false is returned.
            if (!LstbStateCheckNecessary)
                return false;

            var tdfqEntities = ElsterDataServer.GetProminentTaxDataFieldList();
            bool resultError = false;
            // The progress form gets one bar step per entity and is disposed when the loop ends.
            using (var pForm = new ProgressForm())
            {
                pForm.SetBarMaximum(tdfqEntities.Count);
                pForm.Show();

                foreach (var taxDataEntity in tdfqEntities)
                {
                    // |= keeps checking every entity after the first hit. The registry key is
                    // written only after the loop, so LstbStateCheckNecessary stays true inside
                    // it.
                    resultError |= NeedToFixProtocolState(taxDataEntity);

                    pForm.PerformBarStep();
                }
            }

            // Either outcome writes "0" or "1", so later calls return false at once; the list is
            // saved only when it gained entries.
            if (resultError)
            {
                SetRegKeyHasWrongState(true);
                LstbStateErrorCases.ToXml();
            }
            else
            {
                SetRegKeyHasWrongState(false);
            }

            return resultError;
        }

        /// <summary>
        /// The iterator body runs lazily. The list is cleared on the first MoveNext, and the
        /// pruning, saving or deactivation at the end happen only if the caller enumerates to the
        /// end.
        /// </summary>
        public IEnumerable<ProminentTaxDataFieldsQueryEntity> CheckErroneousCases()
        {
            if (!CorruptedLstbCasesExist)
                yield break;

            // Built before Guids.Clear below, so the deferred query still filters against the old
            // list.
            var lbstErrorCases = new HashSet<string>(LstbStateErrorCases.Guids.Select(guid => guid.ToString()));

            // Deferred query, evaluated by the foreach after the list has been cleared.
            var rejectedCases = ElsterDataServer.GetProminentTaxDataFieldList().Where(taxDataEntity => (taxDataEntity.Status == "Rejected" || taxDataEntity.Status == "Delayed") &&
                                                                                                     taxDataEntity.TaxType == "LStB" &&
                                                                                                     lbstErrorCases.Contains(taxDataEntity.Guid));
            // The old count is kept to detect whether any entries were dropped.
            var size = LstbStateErrorCases.Guids.Count;

            LstbStateErrorCases.Guids.Clear();
            foreach (var taxDataEntity in rejectedCases)
            {
                // Delayed and Rejected cases both stay recorded, but only Rejected ones are
                // yielded. The parse succeeds because each string matched a Guid.ToString value.
                LstbStateErrorCases.Guids.Add(Guid.Parse(taxDataEntity.Guid));
                if (taxDataEntity.Status == "Rejected")
                    yield return taxDataEntity;
            }

            // Example: three recorded GUIDs, one now Accepted, gives a count of 2, which differs
            // from 3, so the file is rewritten. A count of 0 deactivates the checker, and an
            // unchanged count leaves the file alone.
            if (LstbStateErrorCases.Guids.Count == 0)
                DeactivateChecker();
            else if (LstbStateErrorCases.Guids.Count != size)
                LstbStateErrorCases.ToXml();
        }

        #endregion

        /// <summary>
        /// Deletes the list file and writes "0", which also stops any further scan, because
        /// LstbStateCheckNecessary treats "0" as done.
        /// </summary>
        public void DeactivateChecker()
        {
            LstbStateErrorCases.RemoveDataFile();
            RegUtil.SetRegString(ElsterDbDeclarations.RegKeyShowLstbHasWrongStates, "0");
        }

        private IDataServer ElsterDataServer { get; set; }

        #region INotificationProvider Members

        public void ShowNotification(IntPtr parentWnd, bool modal)
        {
            // Fixed German title, and an HTML body with a link; SetMessage embeds the body
            // unescaped.
            var lstbStateErrorMessageBox = new LstbStateErrorMessageBox();
            lstbStateErrorMessageBox.SetHeader("Korrektur nach ELSTER Datenprüfung");
            lstbStateErrorMessageBox.SetMessage(
                "<p>In Ihrem Datenbestand wurden Lohnsteuerbescheinigungen mit dem Status \"Erfolgreich " +
                "verarbeitet\" ermittelt, die jedoch zum Zeitpunkt der Protokollabholung noch nicht verarbeitet " +
                "waren. </p>" +
                "<p>Für diese Vorgänge wurde daher der Status korrigiert. Sie stehen jetzt wieder im Ausgangskorb zur " +
                "Protokollabholung bereit (Status gelb).</p>" +
                "<p><b>Fordern Sie die Protokolle dieser Vorgänge kurzfristig erneut an.</b></p>" +
                "<p>Weitere wichtige Hinweise zu diesem Thema finden Sie " +
                "<a target=\"_blank\" href=\"https://support.vendor.example/support/fromproduct?product=09002&amp;page=faq&amp;elementid=000000000081146\">hier</a>.</p>");

            // Show packaged message box synchronously
            if (modal)
            {
                // ShowDialog blocks until the box is closed; the branches below return
                // immediately.
                lstbStateErrorMessageBox.ShowDialog();
            }
            // Show packaged message box asynchronous
            else
            {
                if (parentWnd != IntPtr.Zero)
                {
                    // A non-zero parent handle is resolved to a WinForms control and used as the
                    // owner.
                    lstbStateErrorMessageBox.Show(Control.FromHandle(parentWnd));
                    return;
                }

                lstbStateErrorMessageBox.Show();
            }
        }

        #endregion

        public bool IsLstbStateErrorCase(Guid guid)
        {
            return LstbStateErrorCases.Guids.Contains(guid);
        }

        private LstbStateErrorCaseList LstbStateErrorCases { get; set; }

        /// <summary>
        /// Returns true only when an LStB case is Accepted, has a parsable GUID and delivery date,
        /// was delivered on or after the cutoff, and has a protocol with code "3". In that case the
        /// status was switched to Delayed and the GUID was recorded.
        /// </summary>
        private bool NeedToFixProtocolState(ProminentTaxDataFieldsQueryEntity taxDataEntity)
        {
            if (!LstbStateCheckNecessary)
                return false;

            if (taxDataEntity.TaxType != "LStB")
                return false;

            if (taxDataEntity.Status != "Accepted")
                return false;

            Guid guid;
            if (!Guid.TryParse(taxDataEntity.Guid, out guid))
                return false;

            var dateDelivered = GetDateDelivered(guid);
            if (!dateDelivered.HasValue)
                return false;

            if (IgnoreOldCase(dateDelivered.Value))
                return false;

            string protocol = GetProtocol(guid);
            if (!String.IsNullOrEmpty(protocol))
            {
                if (ProtocolWithWrongState(protocol))
                {
                    // If the status write fails, the case is neither recorded nor counted.
                    if (FixProtocolState(guid, dateDelivered.Value))
                    {
                        LstbStateErrorCases.Guids.Add(guid);
                        return true;
                    }
                }
            }


            return false;
        }

        private bool FixProtocolState(Guid guid, DateTime dateDelivered)
        {
            ErrorCode errCode = default(ErrorCode);
            string errString = string.Empty;

            // The original delivery date is written back in the same 14-digit form it is read in.
            ElsterDataServer.SetStatus(guid.ToString(), StatusIDs.Delayed, dateDelivered.ToString("yyyyMMddHHmmss"), out errCode, out errString);
            return errCode == ErrorCode.NoError;
        }

        private string GetProtocol(Guid guid)
        {
            // The stored protocol is converted before GetStatus queries it in the elster.de
            // XMLSchema namespace.
            return LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(DataServerProvider.GetProtocol(ElsterDataServer, guid));
        }

        private static bool ProtocolWithWrongState(string protocol)
        {
            string status = GetStatus(protocol);
            // Only the exact code "3" counts; a missing code, or unparsable XML, gives null and so
            // false.
            return !String.IsNullOrEmpty(status) && status.Equals("3");
        }

        private static bool LstbStateCheckNecessary
        {
            get
            {
                var regIni = RegUtil.GetRegString(ElsterDbDeclarations.RegKeyShowLstbHasWrongStates);
                // Any value other than "0" or "1" means the scan has not yet run.
                return !regIni.Equals("0") && !regIni.Equals("1");
            }
        }

        private static void SetRegKeyHasWrongState(bool value)
        {
            RegUtil.SetRegString(ElsterDbDeclarations.RegKeyShowLstbHasWrongStates, value ? "1" : "0");
        }

        private static bool CorruptedLstbCasesExist
        {
            // Reads the same registry key, as a bool with false as the default.
            get { return RegUtil.GetRegValue(ElsterDbDeclarations.RegKeyShowLstbHasWrongStates, false); }
        }

        private static string StorageDataPath
        {
            get
            {
                return Helper.GetElsterDatenPath();
            }
        }

        private static string GetStatus(string protocol)
        {
            var xmldoc = new XmlDocument();

            try
            {
                // may throw XmlExceptions
                xmldoc.LoadXml(protocol);
            }
            catch (XmlException)
            {
                return null;
            }

            // add namespaces
            var nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            nsmgr.AddNamespace("ns", "http://www.elster.de/2002/XMLSchema");

            // build xpath expression
            var xpath = string.Format("{0}Elster/{0}DatenTeil//{0}Protokoll//{0}DTStatus", "ns:");
            var status = xmldoc.SelectSingleNode(xpath, nsmgr);

            if (status != null && status.Attributes != null)
            {
                // return code attribute (always exists just to make sure)
                var code = status.Attributes["code"];
                if (code != null) return code.Value;
            }

            return null;
        }

        /// <summary>
        /// Same lookup as in LstbProtocolStateRepairer: the out value holds the field content and
        /// is parsed in the exact 14-digit form, or gives null.
        /// </summary>
        private DateTime? GetDateDelivered(Guid guid)
        {
            DateTime date;
            var    errString = string.Empty;

            ElsterDataServer.GetField(guid.ToString(), "DateDelivered", out errString);

            return DateTime.TryParseExact(errString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?) null;
        }

        private static bool IgnoreOldCase(DateTime dateDelivered)
        {
            // Cases delivered before 1 June 2014 are never changed.
            return dateDelivered < new DateTime(2014, 06, 01);
        }
    }
}
