using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lannetra.Components.ElsterBsObjectLibrary;
using Lannetra.Components.ElsterControlLibrary.Properties;
using Form = System.Windows.Forms.Form;

namespace Lannetra.Components.ElsterUiLibrary
{
    /// <summary>
    /// COM clients find this class by the fixed GUID, so changing it breaks their registration and
    /// their calls.
    /// </summary>
    [ComVisible(true)]
    [Guid("E68EA558-F179-40B5-9BF1-1905DB4A167E")]
    public class ContentDialog : IElsterUi
    {
        #region IElsterUi Members

        /// <summary>
        /// AppId and DataPath are passed to Init on every ShowModal call, so set them before
        /// calling any overload.
        /// </summary>
        public string AppId { get; set; }
        public string DataPath { get; set; }
        /// <summary>
        /// Only forwarded when non-empty; null or an empty string leaves the view's own ProtocolXml
        /// as it is.
        /// </summary>
        public string ProtocolXml { get; set; }

        /// <summary>
        /// Shows the modal.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="guidList">The GUID list.</param>
        /// <param name="dataServerIn">The datServer</param>
        public void ShowModal(IntPtr parentWindow, string guidList, Object dataServerIn)
        {
            // ShowModalIntern blocks until the form closes, so the view is disposed only after the
            // dialog is gone.
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                // Every overload calls Init before the content-specific Load or Init2/Init3/Init4.
                // Keep that order when adding overloads.
                bsView.Init(AppId, this.DataPath, dataServerIn);
                bsView.Load(guidList);
                ShowModalIntern(parentWindow, bsView);
            }
        }

        /// <summary>
        /// Shows the modal.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="guidList">The GUID list.</param>
        /// <param name="dataServerIn">The DataServer.</param>
        public void ShowModal(IntPtr parentWindow, Collection<Guid> guidList, Object dataServerIn)
        {
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                bsView.Init(AppId, this.DataPath, dataServerIn);
                bsView.Load(guidList);
                ShowModalIntern(parentWindow, bsView);
            }
        }

        /// <summary>
        /// Shows the modal.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="formular">The formular.</param>
        /// <param name="taxtype">The taxtype.</param>
        /// <param name="displayDate">The display date.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="dataServerIn">The DataServer.</param>
        public void ShowModal(IntPtr parentWindow,
                              string xmlData,
                              string formular,
                              string taxtype,
                              string displayDate,
                              Object actionType,
                              Object dataServerIn)
        {
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                bsView.Init(AppId, this.DataPath, dataServerIn);
                bsView.Init2(xmlData, formular, taxtype, displayDate, actionType);
                ShowModalIntern(parentWindow, bsView);
            }
        }

        /// <summary>
        /// Shows the modal.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="formular">The formular.</param>
        /// <param name="taxtype">The taxtype.</param>
        /// <param name="displayDate">The display date.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="fehlerXml">The fehlerXML.</param>
        /// <param name="dataServerIn">The DataServer</param>
        public void ShowModalEx(IntPtr parentWindow,
                                string xmlData,
                                string formular,
                                string taxtype,
                                string displayDate,
                                Object actionType,
                                string fehlerXml,
                                Object dataServerIn)
        {
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                bsView.Init(AppId, this.DataPath, dataServerIn);
                bsView.Init4(xmlData, formular, taxtype, displayDate, actionType, fehlerXml);
                ShowModalIntern(parentWindow, bsView);
            }
        }


        /// <summary>
        /// Shows the modal intern.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="bsView">The bs view.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void ShowModalIntern(IntPtr parentWindow, ElsterBSView bsView)
        {
            // Any exception from building or showing the form ends here. The caller gets a message
            // box and a normal return, never an exception.
            try
            {
                using (var frm = new ContentForm())
                {
                    frm.Init(bsView);
                    // NativeWindow.FromHandle returns null for a handle with no NativeWindow in
                    // this process; the dialog then opens without an owner.
                    var window = NativeWindow.FromHandle(parentWindow);
                    frm.ShowDialog(window);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.MessageCaption);
            }
        }

        /// <summary>
        /// Shows the modal preview.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="dataList">The data list.</param>
        public void ShowModalPreview(IntPtr parentWindow, Collection<PreviewObject> dataList)
        {
            // The short overload passes an empty display text and Guid.Empty as the tax case.
            this.ShowModalPreview(parentWindow, dataList, string.Empty, Guid.Empty);
        }

        /// <summary>
        /// Shows the modal preview.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="dataList">The data list.</param>
        /// <param name="dataDisplay">The data display.</param>
        /// <param name="taxCase">The tax case.</param>
        public void ShowModalPreview(IntPtr parentWindow, Collection<PreviewObject> dataList, string dataDisplay,
                                     Guid taxCase)
        {
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                // A preview has no data server, so Init gets null here.
                bsView.Init(AppId, this.DataPath, null);
                bsView.Init3(dataList, dataDisplay, taxCase);
                ShowModalIntern(parentWindow, bsView);
            }
        }

        /// <summary>
        /// Shows the modal PDF.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="displayDate">The display date.</param>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="pdfProtocol">The PDF protocol.</param>
        /// <param name="dataServerIn">The DataServer.</param>
        /// <param name="taxCase">The tax case.</param>
        public void ShowModalPdf(IntPtr parentWindow, string displayDate, string xmlData, string pdfProtocol,
                                 object dataServerIn, Guid taxCase)
        {
            using (var bsView = new ElsterBSView())
            {
                if (!String.IsNullOrEmpty(this.ProtocolXml))
                {
                    bsView.ProtocolXml = this.ProtocolXml;
                }

                // A single XML/PDF pair is wrapped as a one-item preview list so it can go through
                // Init3. displayDate fills the dataDisplay slot.
                var dataList = new Collection<PreviewObject>
                               {
                                   new PreviewObject {Data = xmlData, Pdf = pdfProtocol}
                               };
                bsView.Init(AppId, this.DataPath, dataServerIn);
                bsView.Init3(dataList, displayDate, taxCase);
                ShowModalIntern(parentWindow, bsView);
            }
        }

        #endregion
    }
}
