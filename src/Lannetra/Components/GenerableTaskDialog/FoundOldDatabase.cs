/*
 * Builds a fixed informational task dialog with a single OK button, telling the user that only one
 * database is updated automatically after installation and further ones need support. The
 * constructor runs Initialize, which writes every setting into fields inherited from
 * TaskDialogBase.
 */
namespace Lannetra.Components.GenerableTaskDialog {
    using System.Windows.Forms;
    using System.Drawing;


    /// <summary>
    /// ELSTER
    /// </summary>
    public class FoundOldDatabase : TaskDialogBase
    {
        public FoundOldDatabase() 
        {

            // Initialize is public, so calling it again only rewrites the same fixed values.
            Initialize();
        }

        /// <summary>
        /// ELSTER
        /// </summary>
        public void Initialize() {
            windowTitle = "ELSTER";
    
            //Main caption
            mainInstruction = "Nach der Installation der Aktualisierung wird nur eine ELSTER Datenbank automatisch upgedatet. \n\nDas Updaten weiterer ELSTER Datenbanken kann ausschließlich über unseren Support erfolgen. \n\nKontaktieren Sie bitte den Support:\n\n0800 12 34 567*\n\n*Montag – Freitag von 08:00 - 18:00 (kostenlos)";
    
            //Additional text
            content = "";
    


            //Expandable Information
            verificationText = "";
            expandedInformation = "";

            //expand and collapse caption
            expandedControlText = "";
            collapsedControlText = "";

            footer = "";



            ///TASKDIALOG_FLAGS////////////////////////////////
            flags = 0;


            ///TASKDIALOG_COMMON_BUTTON//////////////////////
            #region common Buttons
            TaskDialogCommonButtons buttons = 0;
            // This assignment replaces the zero start value, so Ok is the only common button.
            buttons = TaskDialogCommonButtons.Ok;
            commonButtons = buttons;
            #endregion
            #region custom buttons
            // The empty arrays give the dialog no custom buttons and no radio buttons.
            NativeDialogButton[] nativeButtons = new NativeDialogButton[] {

            };
            buttonArray = nativeButtons;
            #endregion
            #region radio buttons
            NativeDialogButton[] nativeRadioButtons = new NativeDialogButton[] {

            };

            radioButtonArray = nativeRadioButtons;
            #endregion

            ///DEFAULT BUTTONS////////////////////////////////
            defaultButton =  0;
            defaultRadioButton = 0;


            ///DIALOG WIDTH////////////////////////////////
            width = 0;

            ///Main Icon/////////////////////////////////

            mainIcon = ETaskDialogIcon.UseCustomIcon;
            // Both icons use the custom mode, while the custom images set just below are null.
            footerIcon = ETaskDialogIcon.UseCustomIcon;

            base.CustomMainIcon = null;
            base.CustomFooterIcon = null;



            ///Callback/////////////////////////////////

            callback = null;
            // No callback or callback data is supplied here.
            callbackData = null;

        }


    }
}
