/*
 * Builds and shows the modal task dialogs around ELSTER transfers: data protection and consent
 * notes, a period chooser, certificate and configuration messages, tax case send checks and
 * rights-check notices. The dialog methods either configure a TaskDialogBase subclass by assigning
 * its protected fields in Initialize, or fill a VistaTaskDialog in an object initializer. They
 * then call Show and turn the returned button id into a bool or DialogResult. Answers given inside
 * callbacks travel back through a captured local, an instance property or the static
 * VerificationBtnChecked flag, which callers read only after the modal Show has returned. Accepted
 * notes are remembered in Options, and links or PDFs are opened through Open, which logs failures
 * instead of throwing.
 */
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.DataProtectionTaskDialogs;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterUiLibrary.Properties;
using Lannetra.Components.GenerableTaskDialog;
using Lannetra.Common.UI.TaskDialog;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace Lannetra.Components.ElsterUiLibrary
{
    public class ElsterTaskDialogs : TaskDialogBase
    {
        #region members

        /// <summary>
        /// This is static, so it holds for the whole process. Each data protection dialog clears it
        /// when it opens, and it follows the verification box while the dialog is open.
        /// </summary>
        internal static bool VerificationBtnChecked;

        /// <summary>
        /// Used only by Open, to record a failed start of a link or file.
        /// </summary>
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #endregion //members



        /// <summary>
        /// Shows a single OK message that the data is locked for the given year; parent is not
        /// passed on, and null is handed to the shared data protection message box instead.
        /// </summary>
        public static void ShowDataProtectionDialogForLoge(IWin32Window parent, int lockYear)
        {
            // The year is inserted with the invariant culture, so the number's format does not
            // depend on the user's regional settings.
            string message = string.Format(CultureInfo.InvariantCulture, "Der Zugriff auf diese Daten wurde in Lohn + Gehalt gesperrt. Sofern diese Daten hier angezeigt werden sollen, müssen die Vorgänge des Jahres {0} zunächst in Lohn + Gehalt entsperrt werden.", lockYear);

            // If the shared message box method cannot be bound at run time, the
            // MissingMethodException is swallowed: no message appears and the caller continues as
            // if it had been shown.
            try
            {
                // Benutzung der Methode aus Lannetra.Components.DataProtectionTaskDialogs
                DataProtectionTaskDialogs.DataProtectionTaskDialogs.GenericDataProtectionMessageBox(null, @"Datenschutz", string.Format(CultureInfo.InvariantCulture, message, lockYear), DataprotectionIcons.Exclamation, TaskDialogCommonButtons.Ok);
            }
            catch (MissingMethodException)
            {
            }

        }


        /// <summary>
        /// Returns true when the current-year radio button is the one selected as the dialog
        /// closes, and false when "Frühere Jahre anzeigen" is selected.
        /// </summary>
        public static bool UserChoosedCurrentYearForDisplayInElsterCentral(string dynamicCurrentYearButtonText)
        {
            // The argument becomes the label of the first radio button, replacing the default text
            // set in the dialog's field initializer.
            ChooseTimespanTaskDialog dlg = new ChooseTimespanTaskDialog(dynamicCurrentYearButtonText);
            dlg.Show(null);
            // ButtonValue is read after the modal Show has returned, so it holds the last radio
            // button clicked, or true if none was clicked.
            return dlg.ButtonValue;
        }

        /// <summary>
        /// Shows the tax authority's data protection note once per stored option; after one
        /// confirmed reading, later calls return true without any dialog.
        /// </summary>
        public static bool UserDidReadEricDataProtectionNote(IWin32Window parent)
        {
            // An earlier confirmation is stored in Options, so the dialog is skipped.
            if (Options.UserDidReadEricDataProtection)
            {
                return true;
            }

            // Confirmation needs both things: the dialog must close with id 1 (IDOK), and the
            // check box must be ticked. Cancel, or OK without the box ticked, returns false and
            // leaves the option unset.
            if (new EricDataProtectionDialog().Show(parent) == 1 && VerificationBtnChecked)
            {
                // Persists the confirmation so the short-circuit above takes effect on the next
                // call.
                Options.UserDidReadEricDataProtection = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true when the temporary certificate storing consent is already given, a registry
        /// key for it exists, or the user now answers Yes.
        /// </summary>
        public static bool UserDidReadTemporaryCertificateStoringNote(IWin32Window parent)
        {
            // Either condition skips the dialog; the registry key check does not change the stored
            // consent.
            if (Options.UserDidAcceptTemporaryCertificateStoringNote || Options.TemporaryCertificateStoringNoteRegKeyExists)
            {
                return true;
            }
            else if (new TemporaryCertificateStoringDialog().Show(parent) == 6)
            {
                // Show returned 6, the native Yes button id, so consent is stored.
                Options.UserDidAcceptTemporaryCertificateStoringNote = true;
                return true;
            }
            // Any other result, such as No (7) or a closed dialog, leads here. The option was
            // already false to reach this point, so the write keeps it false.
            Options.UserDidAcceptTemporaryCertificateStoringNote = false;
            return false;

        }

        /// <summary>
        /// The data protection note with a PDF command link and a verification check box that gates
        /// the OK button. Its callback writes the box state into the static VerificationBtnChecked
        /// of the outer class.
        /// </summary>
        internal class EricDataProtectionDialog : TaskDialogBase
        {
            public EricDataProtectionDialog()
            {
                // The object is still returned to the caller even if Initialize fails this way, so
                // Show runs with whatever fields were set.
                try
                {
                    Initialize();
                }
                catch (MissingMethodException)
                {
                    //Dialog will be shown by calling function
                }
            }

            /// <summary>
            /// Fills the base class fields read when the dialog is shown; it must run before Show.
            /// </summary>
            public void Initialize()
            {
                windowTitle = "Datenschutz";
                mainInstruction = "Datenschutzhinweis durch die Finanzverwaltung";
                content =
                    "Mit dieser Software werden personenbezogene Daten im Sinne des Art. 4 Nr. 1 Datenschutzgrundverordnung (DSGVO) und Art. 9 Abs. 1 DSGVO zum Zwecke der Verarbeitung erhoben. " +
                    "\n\nNeben den reinen Daten, die zur Steuerveranlagung benötigt werden, erhebt die Software Daten über die Art des Betriebssystems des Nutzers und übermittelt diese an die Finanzverwaltung. " +
                    "Diese Daten werden benötigt, um die ordnungsgemäße Verarbeitung der Daten sicherzustellen und Fehlern im Verarbeitungsprozess vorzubeugen. " +
                    "\n\nDie Nutzung der Daten erfolgt im Rahmen des Art. 6 Abs. 1 UAbs. 1 Buchst. e i.V.m. Abs. 3 UAbs. 1 Buchst. b DSGVO i.V.m. bundes- bzw. landesgesetzlicher Steuergesetze durch die Finanzverwaltung und nur für den genannten Zweck." +
                    "\n\n\nUm fortfahren zu können, lesen Sie die \"Informationen zur Datenschutzgrundverordnung\", und bestätigen Sie deren Kenntnisnahme und die Kenntnisnahme dieses Datenschutzhinweises.";
                verificationText = "\"Informationen zur Datenschutzgrundverordnung\" zur Kenntnis genommen";

                // Cancellation lets Esc and the close box end the dialog; command links render the
                // info button as a link rather than a push button.
                flags = TaskDialogUnsafeNativeMethods.TASKDIALOG_FLAGS.TDF_ALLOW_DIALOG_CANCELLATION | TaskDialogUnsafeNativeMethods.TASKDIALOG_FLAGS.TDF_USE_COMMAND_LINKS;
                // OK (id 1) is checked by UserDidReadEricDataProtectionNote; Cancel makes that
                // check fail.
                commonButtons = TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel;
                buttonArray = new[]
                    {
                        new NativeDialogButton((int) Commands.ShowDataProtectionInfo, "Informationen zur Datenschutzgrundverordnung\n")
                    };

                // The info link is the default, so pressing Enter opens the PDF instead of
                // reaching OK, which is disabled when the dialog is created.
                defaultButton = (int)Commands.ShowDataProtectionInfo;
                defaultRadioButton = 0;
                width = 330;

                mainIcon = ETaskDialogIcon.UseCustomIcon;
                footerIcon = ETaskDialogIcon.Warning;
                // The ELSTER icon resource is converted by the base class helper into the custom
                // main icon.
                CustomMainIcon = GetDatenschutzIcon(AllIcons.ELSTER_Large);

                // Without this assignment the check box would not gate OK and
                // VerificationBtnChecked would never be updated.
                callback = EricDataProtectionDialogCallback;
            }

            /// <summary>
            /// Static, because the handler touches only static state; each get builds a new
            /// delegate.
            /// </summary>
            private static TaskDialogCallback EricDataProtectionDialogCallback
            {
                get
                {
                    return (taskDialog, args, data) =>
                    {
                        // Stays false for every notification except the info button and the check
                        // box change.
                        var showDiag = false;

                        switch (args.Notification)
                        {
                            case ActiveTaskDialogNotification.HyperlinkClicked:
                                // The target comes from the clicked link in the dialog text;
                                // failures are logged by Open, not shown.
                                Open(args.Hyperlink);
                                break;
                            case ActiveTaskDialogNotification.ButtonClicked:
                                if (args.ButtonId == (int)Commands.ShowDataProtectionInfo)
                                {
                                    // The PDF is expected in ELSTER's data folder under a fixed
                                    // name; if it is missing, Open logs the failure and the dialog
                                    // stays open.
                                    Open(Path.Combine(Options.ElsterDataDir, "EricDataProtectionNote.pdf"));
                                    // Returning true from a button click asks a native task dialog
                                    // not to close, so the user can read the PDF and then confirm.
                                    showDiag = true;
                                }
                                break;
                            case ActiveTaskDialogNotification.VerificationBoxStateChanged:
                                // Recorded in the static field because the dialog's result code
                                // alone does not carry the check box state back to the caller.
                                SetVerificationBtnChecked(args.VerificationFlagChecked);
                                // Button id 1 is the OK common button; ticking the box enables it
                                // and unticking disables it again.
                                taskDialog.EnableButton(1, args.VerificationFlagChecked);
                                showDiag = true;
                                break;
                            case ActiveTaskDialogNotification.Created:
                                // OK stays disabled until the verification box is ticked.
                                SetVerificationBtnChecked(false);
                                taskDialog.EnableButton(1, false);
                                break;
                            // Navigation needs no handling because this dialog never navigates to
                            // another page.
                            case ActiveTaskDialogNotification.Navigated:
                                break;
                        }

                        return showDiag;
                    };
                }
            }

            /// <summary>
            /// Custom button ids start at 100 so they cannot be confused with common button ids
            /// such as 1 for OK.
            /// </summary>
            public enum Commands
            {
                /// <summary>
                /// Used both as the button id in buttonArray and as the id compared in the
                /// callback, so the two must stay equal.
                /// </summary>
                ShowDataProtectionInfo = 100
            }
        }

        /// <summary>
        /// A Yes/No consent dialog without a callback; its answer is only the result code returned
        /// by Show.
        /// </summary>
        internal class TemporaryCertificateStoringDialog : TaskDialogBase
        {
            public TemporaryCertificateStoringDialog()
            {
                Initialize();
            }

            public void Initialize()
            {
                windowTitle = "Datenschutz ELSTER";
                mainInstruction = "Speichern des Software Zertifikats";
                content =
                    "Um sicherzustellen, dass Ihre LSTB-Protokolle auch nach einer Zertifikatsverlängerung oder -wechsel entschlüsselt werden können, speichern wir Ihr Software Zertifikat beim LSTB-Versand in einer separaten passwortgeschützten Datenbank. " +
                    "Nach erfolgreicher Abholung des LSTB-Protokolls wird es wieder gelöscht.\n" + 
                    "Diese separate Datenbank ist nicht Bestandteil der Datensicherung und verbleibt lokal auf Ihrem Rechner." +
                    "\r\n\r\nSind Sie mit der Zwischenspeicherung Ihres Software Zertifikats beim LSTB-Verstand einverstanden?";
                footer = "Hinweis: Sie können Ihr Einverständnis jederzeit in der ELSTER Konfiguration widerrufen";

                // UserDidReadTemporaryCertificateStoringNote treats only result 6 (Yes) as
                // consent.
                commonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                defaultButton = 2;
                width = 330;
                mainIcon = ETaskDialogIcon.UseCustomIcon;
                footerIcon = ETaskDialogIcon.Warning;
                CustomMainIcon = GetDatenschutzIcon(AllIcons.ELSTER_Large);
            }
        }

        /// <summary>
        /// Asks whether to list current-year or earlier ELSTER records. The choice is kept in
        /// ButtonValue by an instance callback, because the dialog has no buttons of its own whose
        /// result would carry it.
        /// </summary>
        internal class ChooseTimespanTaskDialog : TaskDialogBase
        {
            public enum RadioButtons
            {
                currentYear = 200,
                formerYears = 201

            }

            /// <summary>
            /// Starts true to match defaultRadioButton being currentYear, so closing without
            /// clicking any radio button still reports the current year.
            /// </summary>
            public bool ButtonValue { get; private set; } = true;

            /// <summary>
            /// Label of the first radio button; the string constructor replaces it before
            /// Initialize builds the radio button array.
            /// </summary>
            private string _currentYearButtonText = "Aktuelles Jahr anzeigen";

            public ChooseTimespanTaskDialog() { Initialize(); }

            /// <summary>
            /// The text must be assigned before Initialize, which copies it into the radio button
            /// array.
            /// </summary>
            public ChooseTimespanTaskDialog(string currentYearButtonText)
            {
                _currentYearButtonText = currentYearButtonText;
                Initialize();
            }

            public void Initialize()
            {
                windowTitle = "ELSTER-Historie Zeitraumauswahl";
                mainInstruction = "Ihre ELSTER-Datensätze können nicht alle gemeinsam angezeigt werden.";
                content = "Bitte wählen Sie den gewünschten Zeitraum aus:";
                verificationText = "";
                expandedInformation = "";
                expandedControlText = "";
                collapsedControlText = "";
                footer = "Bitte beachten Sie:" + Environment.NewLine +
                         "Um nach der Auswahl einen anderen Zeitraum zu wählen, müssen Sie die ELSTER-Zentrale / Antwortzentrale schließen und erneut starten.";

                // No flags, so TDF_ALLOW_DIALOG_CANCELLATION is not set here.
                flags = 0;

                //Normale Buttons
                commonButtons = TaskDialogCommonButtons.None;
                // No custom push buttons; the choice is made through the radio buttons only.
                buttonArray = new NativeDialogButton[] { };

                //RadioButtons
                radioButtonArray = new[]
                 {
                    new NativeDialogButton((int)RadioButtons.currentYear, _currentYearButtonText),
                    new NativeDialogButton((int)RadioButtons.formerYears, "Frühere Jahre anzeigen")
                };

                defaultButton = 0;
                // Preselects the current-year radio button.
                defaultRadioButton = (int)RadioButtons.currentYear;
                width = 0;
                mainIcon = ETaskDialogIcon.QuestionBlue;
                footerIcon = ETaskDialogIcon.None;
                CustomMainIcon = null;
                CustomFooterIcon = null;

                // Without this callback ButtonValue would stay true whatever the user picks.
                callback = ChooseTimespanTaskDialogCallback;
                callbackData = null;
            }

            /// <summary>
            /// An instance property, unlike the static callback of EricDataProtectionDialog,
            /// because the lambda writes this dialog's ButtonValue.
            /// </summary>
            private TaskDialogCallback ChooseTimespanTaskDialogCallback
            {
                get
                {
                    return (taskDialog, args, data) =>
                    {
                        if (args.Notification == ActiveTaskDialogNotification.RadioButtonClicked)
                        {
                            // Clicking id 200 sets true and clicking 201 sets false; the last
                            // click before closing wins.
                            ButtonValue = args.ButtonId == (int)RadioButtons.currentYear;
                        }

                        // Returning false never blocks closing and lets the dialog continue its
                        // normal handling.
                        return false;
                    };
                }
            }
        }

        /// <summary>
        /// A generic dialog whose text, common buttons, icon and width all come from the caller.
        /// </summary>
        internal class ElsterTaskDialog : TaskDialogBase
        {
            public ElsterTaskDialog(string title, string instruction, string mainText, string subText, TaskDialogCommonButtons buttons, ETaskDialogIcon icon, int showWidth)
            {
                Initialize(title, instruction, mainText, subText, buttons, icon, showWidth);
            }

            /// <summary>
            /// The default of 330 applies only to direct calls; the constructor always passes its
            /// own showWidth.
            /// </summary>
            public void Initialize(string title, string instruction, string mainText, string subText,
                TaskDialogCommonButtons buttons, ETaskDialogIcon icon, int showWidth = 330)
            {
                windowTitle = title;
                mainInstruction = instruction;
                content = mainText;
                footer = subText;
                commonButtons = buttons;
                defaultButton = 2;
                // The int is cast to uint; in an unchecked context a negative showWidth wraps to a
                // very large width, so callers must pass zero or more.
                width = (uint)showWidth;
                mainIcon = icon;
            }
        }

        /// <summary>
        /// Shows an ElsterTaskDialog and maps the result to Yes or No only.
        /// </summary>
        public static DialogResult ShowElsterTaskDialog(IWin32Window parent, string title, string instruction, string mainText, string subText, TaskDialogCommonButtons buttons, ETaskDialogIcon icon, int showWidth)
        {
            var taskDialog = new ElsterTaskDialog(title, instruction, mainText, subText, buttons, icon, showWidth);
            // Only 6 (Yes) maps to DialogResult.Yes: with OK-only buttons, a click on OK returns 1
            // and is reported as DialogResult.No.
            return (taskDialog.Show(parent)) == 6 ? DialogResult.Yes : DialogResult.No;
        }


        #region Methods

        /// <summary>
        /// The only setter used by the data protection callback; it writes the process-wide flag.
        /// </summary>
        internal static void SetVerificationBtnChecked(bool btnChecked)
        {
            VerificationBtnChecked = btnChecked;
        }

        /// <summary>
        /// Starts a link or file path through Process.Start. Any exception, such as a missing file
        /// or no associated program, is logged as a warning and swallowed, so a dialog callback
        /// calling this keeps running.
        /// </summary>
        private static void Open(string resource)
        {
            try
            {
                Process.Start(resource);
            }
            catch (Exception e)
            {
                Log.Warn(e, "Fehler in ElsterTaskDialogs::Open");
            }
        }

        #endregion

        #region ElsterTaskDialog

        /// <summary>
        /// Shows a message with Windows Forms style buttons and icon. The DialogResult is produced
        /// by the callback rather than taken from Show's return value.
        /// </summary>
        public static DialogResult ShowElsterTaskDialogDeprecated(
           IWin32Window parent,
           string title, string mainInstruction, string mainText, string subText,
           MessageBoxButtons button, MessageBoxIcon icon)
        {
            // Stays Cancel if the callback never sees a button click before the dialog closes.
            DialogResult ret = DialogResult.Cancel;
            var dialog = new VistaTaskDialog
            {
                EnableHyperlinks = false,
                Content = mainText + "\r\n\r\n" + subText,
                MainInstruction = mainInstruction,
                WindowTitle = title,
                CommonButtons = GetVistaTaskDialogCommonButton(button),
                Callback = delegate(VistaActiveTaskDialog dlg, VistaTaskDialogNotificationArgs args, object state)
                {
                    // The delegate captures ret, so the value written here is what the method
                    // returns after Show.
                    if (args.Notification == VistaTaskDialogNotification.ButtonClicked)
                    {
                        // Maps native button ids: 1 gives OK, 6 gives Yes, 7 gives No; for
                        // example, clicking No in a YesNo dialog returns DialogResult.No.
                        switch (args.ButtonId)
                        {
                            case 1:
                                ret = DialogResult.OK;
                                break;
                            case 6:
                                ret = DialogResult.Yes;
                                break;
                            case 7:
                                ret = DialogResult.No;
                                break;
                            // Any other id, such as a cancel id, gives None rather than Cancel.
                            default:
                                ret = DialogResult.None;
                                break;
                        }
                    }
                    // Returning false lets every click close the dialog normally.
                    return false;
                },
                MainIcon = GetVistaTaskDialogIcon(icon),
                Width = 150,
            };
            // Show is modal, so ret holds the final answer by the time it is returned.
            dialog.Show(parent);
            return ret;
        }

        /// <summary>
        /// An information message whose result is OK after any button click and Cancel otherwise.
        /// Only MessageBoxButtons.OK requests a common button; every other value passes None.
        /// </summary>
        public static DialogResult ShowElsterMessageTaskDialog(
            IWin32Window parent,
            string title, string mainInstruction, string mainText, string subText,
            MessageBoxButtons button, MessageBoxIcon icon)
        {
            DialogResult ret = DialogResult.Cancel;
            var dialog = new VistaTaskDialog
            {
                EnableHyperlinks = true,
                Content = mainText + "\r\n\r\n" + subText,
                MainInstruction = mainInstruction,
                WindowTitle = title,
                CommonButtons =
                    button == MessageBoxButtons.OK ? VistaTaskDialogCommonButtons.Ok : VistaTaskDialogCommonButtons.None,
                Callback = delegate(VistaActiveTaskDialog dlg, VistaTaskDialogNotificationArgs args, object state)
                {
                    if (args.Notification == VistaTaskDialogNotification.ButtonClicked)
                    {
                        // Any button id counts as OK here, unlike the id switch in
                        // ShowElsterTaskDialogDeprecated.
                        ret = DialogResult.OK;
                    }
                    return false;
                },
                MainIcon = GetVistaTaskDialogIcon(icon),
                Width = 150,
            };
            dialog.Show(parent);
            return ret;
        }


        /// <summary>
        /// Like ShowElsterMessageTaskDialog, but the hyperlink text is shown as the footer, and
        /// clicked links inside the dialog are opened through Open.
        /// </summary>
        public static DialogResult ShowElsterMessageTaskDialogWithHyperlink(
            IWin32Window parent,
            string title, string mainInstruction, string mainText, string subText,
            string hyperlink, MessageBoxButtons button, MessageBoxIcon icon)
        {
            DialogResult ret = DialogResult.Cancel;
            var dialog = new VistaTaskDialog
            {
                EnableHyperlinks = true,
                Content = mainText + "\r\n\r\n" + subText,
                MainInstruction = mainInstruction,
                WindowTitle = title,
                CommonButtons =
                    button == MessageBoxButtons.OK ? VistaTaskDialogCommonButtons.Ok : VistaTaskDialogCommonButtons.None,
                Footer = hyperlink,
                Callback = delegate(VistaActiveTaskDialog dlg, VistaTaskDialogNotificationArgs args, object state)
                {
                    if (args.Notification == VistaTaskDialogNotification.ButtonClicked)
                    {
                        ret = DialogResult.OK;
                    }
                    else if (args.Notification == VistaTaskDialogNotification.HyperlinkClicked)
                    {
                        // The dialog stays open after a link click, because this callback returns
                        // false and a link click does not close a task dialog.
                        Open(args.Hyperlink);
                    }
                    return false;
                },
                MainIcon = GetVistaTaskDialogIcon(icon),
                Width = 150,
            };
            dialog.Show(parent);
            return ret;
        }

        /// <summary>
        /// Asks a Yes/No question about checked send data, with an optional collapsible details
        /// section; only Yes (6) gives DialogResult.Yes.
        /// </summary>
        public static DialogResult ShowTaxCaseSendCheckTaskDialogYesNo(IntPtr parentWnd, string message, string title = @"ELSTER", string mainInstruction = "Prüfung Versanddaten", string details = "")
        {
            const string collapsedControlText = @"Details";

            // An empty or null details string hides the expander by leaving both its text and its
            // control label empty.
            bool showDetails = !string.IsNullOrEmpty(details);

            // DefaultButton uses DialogResult.No, whose value 7 equals the native No button id, so
            // No is preselected.
            VistaTaskDialog dialog = new VistaTaskDialog
            {
                EnableHyperlinks = false,
                MainInstruction = mainInstruction,
                Content = message,
                WindowTitle = title,
                ExpandedInformation = showDetails ? details : string.Empty,
                CollapsedControlText = showDetails ? collapsedControlText : string.Empty,
                ExpandFooterArea = true,
                CommonButtons = VistaTaskDialogCommonButtons.Yes | VistaTaskDialogCommonButtons.No,
                DefaultButton = (int)DialogResult.No,
                MainIcon = VistaTaskDialogIcon.Warning,
                Width = 220
            };

            // Any result other than 6, including a closed dialog, is reported as DialogResult.No.
            return (dialog.Show(parentWnd)) == 6 ? DialogResult.Yes : DialogResult.No;
        }

        /// <summary>
        /// The same layout as the Yes/No check, with only an OK button and no return value.
        /// </summary>
        public static void ShowTaxCaseSendCheckTaskDialogOk(IntPtr parentWnd, string message, string title = @"ELSTER", string mainInstruction = "Prüfung Versanddaten", string details = "")
        {
            const string collapsedControlText = @"Details";

            bool showDetails = !string.IsNullOrEmpty(details);

            VistaTaskDialog dialog = new VistaTaskDialog
            {
                EnableHyperlinks = false,
                MainInstruction = mainInstruction,
                Content = message,
                WindowTitle = title,
                ExpandedInformation = showDetails ? details : string.Empty,
                CollapsedControlText = showDetails ? collapsedControlText : string.Empty,
                ExpandFooterArea = true,
                CommonButtons = VistaTaskDialogCommonButtons.Ok,
                MainIcon = VistaTaskDialogIcon.Warning,
                Width = 220
            };

            dialog.Show(parentWnd);
        }

        /// <summary>
        /// An OK-only success notice; it has no details section, so ExpandFooterArea changes
        /// nothing visible.
        /// </summary>
        public static void ShowTaxCaseOutputSuccessTaskDialog(IntPtr parentWnd, string message, string title = @"ELSTER", string mainInstruction = "Prüfung Versanddaten")
        {
            VistaTaskDialog dialog = new VistaTaskDialog
            {
                EnableHyperlinks = false,
                MainInstruction = mainInstruction,
                Content = message,
                WindowTitle = title,
                ExpandFooterArea = true,
                CommonButtons = VistaTaskDialogCommonButtons.Ok,
                MainIcon = VistaTaskDialogIcon.Information,
                Width = 220
            };

            dialog.Show(parentWnd);
        }

        /// <summary>
        /// An OK-only notice whose main instruction defaults to empty, so only the message and
        /// title appear.
        /// </summary>
        public static void ShowTaxCasePutToOutboxTaskDialog(IntPtr parentWnd, string message, string title = @"ELSTER", string mainInstruction = "")
        {
            VistaTaskDialog dialog = new VistaTaskDialog
            {
                EnableHyperlinks = false,
                MainInstruction = mainInstruction,
                Content = message,
                WindowTitle = title,
                CommonButtons = VistaTaskDialogCommonButtons.Ok,
                MainIcon = VistaTaskDialogIcon.Information,
                Width = 220
            };

            dialog.Show(parentWnd);
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Only YesNo and OK are mapped; OKCancel, YesNoCancel, RetryCancel and AbortRetryIgnore
        /// all fall to None.
        /// </summary>
        private static VistaTaskDialogCommonButtons GetVistaTaskDialogCommonButton(MessageBoxButtons button)
        {
            switch (button)
            {
                case MessageBoxButtons.YesNo:
                    return VistaTaskDialogCommonButtons.Yes | VistaTaskDialogCommonButtons.No;
                case MessageBoxButtons.OK:
                    return VistaTaskDialogCommonButtons.Ok;
                default:
                    return VistaTaskDialogCommonButtons.None;
            }
        }

        /// <summary>
        /// MessageBoxIcon aliases share values, so Hand and Stop map as Error, Asterisk as
        /// Information and Exclamation as Warning. Question and None map to no icon.
        /// </summary>
        private static VistaTaskDialogIcon GetVistaTaskDialogIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return VistaTaskDialogIcon.Error;
                case MessageBoxIcon.Information:
                    return VistaTaskDialogIcon.Information;
                case MessageBoxIcon.Warning:
                    return VistaTaskDialogIcon.Warning;
                default:
                    return VistaTaskDialogIcon.None;
            }
        }

        #endregion

        #region ConfigurationDialog

        /// <summary>
        /// Starts ELSTER-Configuration
        /// </summary>
        /// <param name="appId">The app id.</param>
        /// <param name="dataPath">The data path.</param>
        public static void ShowMissingConfigurationTaskDialogAndStartConfig(string appId, string dataPath)
        {
            // Configuration starts only on DialogResult.Yes; No, None or a closed dialog (Cancel)
            // do nothing.
            if (ShowMissingConfigurationDialog() == DialogResult.Yes)
            {
                // The wait cursor covers the synchronous start of the configuration.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    Helper.RunElsterConfig(appId, dataPath, null);
                }
                finally
                {
                    // Restored in finally, so an exception from RunElsterConfig still resets the
                    // cursor before it propagates.
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// A YesNo information dialog with texts from resources; its result follows the button id
        /// mapping of ShowElsterTaskDialogDeprecated.
        /// </summary>
        public static DialogResult ShowMissingConfigurationDialog()
        {
            return ShowElsterTaskDialogDeprecated(null,
                Properties.Resources.ElsterConfiguration,
                Properties.Resources.MissingConfigurationMainInstruction,
                Properties.Resources.MissingConfigurationAccess1,
                Properties.Resources.MissingConfigurationAccess2,
                MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }

        /// <summary>
        /// An OK-only error dialog, so a click gives DialogResult.OK.
        /// </summary>
        public static DialogResult ShowNoCertificateDialog()
        {
            return ShowElsterTaskDialogDeprecated(null,
                Properties.Resources.ElsterDataTransmission,
                Properties.Resources.NoCertificateAccessMainInstruction,
                Properties.Resources.NoCertificateAccess1,
                Properties.Resources.NoCertificateAccess3,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Uses the same title and main instruction as ShowNoCertificateDialog with stick-specific
        /// texts; its result is discarded.
        /// </summary>
        public static void ShowNoCertificateStickDialog()
        {
            ShowElsterTaskDialogDeprecated(null,
                Properties.Resources.ElsterDataTransmission,
                Properties.Resources.NoCertificateAccessMainInstruction,
                Properties.Resources.NoCertificateStickAccess1,
                Properties.Resources.NoCertificateStickAccess2,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

    }

    /// <summary>
    /// An OK-only error notice that only some companies' failed transmissions will be deleted,
    /// because rights are missing for the others. It has no callback, so Show's result is the only
    /// outcome.
    /// </summary>
    public class SendungDeleteNoRightTaskDialog : TaskDialogBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SendungDeleteNoRightTaskDialog()
        {
            // Fields must be set before Show, so the constructor fills them at once.
            Initialize();
        }

        #endregion

        #region TaskDialogBase

        /// <summary>
        /// Initializes this task dialog.
        /// </summary>
        public void Initialize()
        {
            windowTitle = "Rechteprüfung";
            mainInstruction = "Sie haben nicht für alle Firmen mit fehlerhaften Sendungen die notwendigen Rechte. Es werden daher nur die Vorgänge der Firmen gelöscht, für die Sie auch die erforderlichen Rechte haben.";
            content = "";
            verificationText = "";
            expandedInformation = "";
            expandedControlText = "";
            collapsedControlText = "";
            footer = "";

            flags = 0;

            commonButtons = TaskDialogCommonButtons.Ok;

            buttonArray = new NativeDialogButton[] { };
            radioButtonArray = new NativeDialogButton[] { };

            defaultButton = 0;
            defaultRadioButton = 0;

            width = 00;

            mainIcon = ETaskDialogIcon.Error;
            footerIcon = ETaskDialogIcon.Error;
            CustomMainIcon = null;
            CustomFooterIcon = null;

            // With no callback, clicks are not observed and the dialog closes normally.
            callback = null;
            callbackData = null;
        }

        #endregion
    }

    /// <summary>
    /// An OK-only warning that the user has no rights for the selected company's transmissions; it
    /// is built like SendungDeleteNoRightTaskDialog, with warning icons.
    /// </summary>
    public class SendungenNoRightTaskDialog : TaskDialogBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SendungenNoRightTaskDialog()
        {
            Initialize();
        }

        #endregion

        #region TaskDialogBase

        /// <summary>
        /// Initializes this task dialog.
        /// </summary>
        public void Initialize()
        {
            windowTitle = "Rechteprüfung";
            mainInstruction = "Für Sendungen der gewählten Firma haben Sie keine Benutzerrechte.";
            content = "";
            verificationText = "";
            expandedInformation = "";
            expandedControlText = "";
            collapsedControlText = "";
            footer = "";

            flags = 0;

            commonButtons = TaskDialogCommonButtons.Ok;

            buttonArray = new NativeDialogButton[] { };
            radioButtonArray = new NativeDialogButton[] { };

            defaultButton = 0;
            defaultRadioButton = 0;

            width = 00;

            mainIcon = ETaskDialogIcon.Warning;
            footerIcon = ETaskDialogIcon.Warning;
            CustomMainIcon = null;
            CustomFooterIcon = null;

            callback = null;
            callbackData = null;
        }

        #endregion
    }

    /// <summary>
    /// An OK-only warning that one company's data of the given kind is skipped during sending for
    /// lack of rights.
    /// </summary>
    public class VersandNoRightTaskDialog : TaskDialogBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public VersandNoRightTaskDialog(string datenArt, string firma)
        {
            Initialize(datenArt, firma);
        }

        #endregion

        #region TaskDialogBase

        /// <summary>
        /// Initializes this task dialog.
        /// </summary>
        public void Initialize(string datenArt, string firma)
        {
            windowTitle = "Rechteprüfung";
            // Both values are interpolated into the instruction; a null value is inserted as empty
            // text, and the embedded newline starts the second sentence on a new line.
            mainInstruction = $"Die {datenArt} der Firma {firma} kann nicht versendet werden, weil Sie für Vorgänge dieser Firma keine Benutzerrechte haben. \nSie wird daher beim Versand übersprungen.";
            content = "";
            verificationText = "";
            expandedInformation = "";
            expandedControlText = "";
            collapsedControlText = "";
            footer = "";

            flags = 0;

            commonButtons = TaskDialogCommonButtons.Ok;

            buttonArray = new NativeDialogButton[] { };
            radioButtonArray = new NativeDialogButton[] { };

            defaultButton = 0;
            defaultRadioButton = 0;

            width = 00;

            mainIcon = ETaskDialogIcon.Warning;
            footerIcon = ETaskDialogIcon.Warning;
            CustomMainIcon = null;
            CustomFooterIcon = null;

            callback = null;
            callbackData = null;
        }

        #endregion
    }
}
