/*
 * Hosts the ActiveX WebBrowser control in a WinForms form, shown modally over a native parent
 * window or non-modally as the target of a pop-up. Window requests from page script (resize, move,
 * title, close) are applied to the form. Pop-ups opened by the page go into new instances of this
 * form that share the same portal window, help manager and callback.
 */
using System;
using System.Windows.Forms;
using AxSHDocVw;
using Tallatix.Common.Exceptions.Presentation;
using System.Globalization;

namespace Tallatix.Common.UI.PortalWindow
{
	public class OfflineSearchAdvice : System.Windows.Forms.Form
	{
		private LxContextHelpManagerLib.ILXContextHelpManager _contextHelpManager;
		private ApplicationCallback40 _applicationCallback;
		private PortalWindowForm _portalWindow;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private AxSHDocVw.AxWebBrowser _browser;

		public OfflineSearchAdvice(PortalWindowForm portalWindow, object contextHelpManager, object applicationCallback)
		{
			InitializeComponent();

			_portalWindow = portalWindow;
			// Both casts yield null for objects of another type; these references are only passed
			// on to pop-up forms.
			_contextHelpManager = contextHelpManager as LxContextHelpManagerLib.ILXContextHelpManager;
			_applicationCallback = applicationCallback as ApplicationCallback40;
			Text = Tallatix.Common.UI.PortalWindow.Properties.Resources.OfflineSearchAdviceTitle;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_browser.RegisterAsBrowser = true;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		/// <summary>
		/// NativeWindow.FromHandle returns null for a handle not wrapped by a NativeWindow in this
		/// process, and then ShowDialog gets no explicit owner.
		/// </summary>
		public void OpenAdvice(int parentwindow)
		{
			ShowDialog(NativeWindow.FromHandle(new IntPtr(parentwindow)));
		}

		public void OpenUrl(int parentwindow, string url)
		{
			// Navigate2 takes its URL by reference as an object, so the string is boxed into a
			// local first; navigation starts before the blocking ShowDialog.
			object tempObject = url;
			_browser.Navigate2(ref tempObject);

			ShowDialog(NativeWindow.FromHandle(new IntPtr(parentwindow)));
		}

		public object OpenNewWindow(IWin32Window parentForm)
		{
			Show(parentForm);
			// NewWindow3 hands this Application object back through ppDisp, so the pop-up loads in
			// this new form.
			return _browser.Application;
		}

		private void _browser_WindowSetHeight(object sender, DWebBrowserEvents2_WindowSetHeightEvent e)
		{
			// Script asks for a browser-area height, and the gap between form and browser height
			// is kept as frame size. Example: form 759, browser 720 and a request of 600 give a
			// form height of 639.
			var diff = Height - _browser.Height;
			Height = e.height + diff;
		}

		private void _browser_WindowSetLeft(object sender, DWebBrowserEvents2_WindowSetLeftEvent e)
		{
			Left = e.left;
		}

		private void _browser_WindowClosing(object sender, DWebBrowserEvents2_WindowClosingEvent e)
		{
			Close();
		}

		private void _browser_WindowSetResizable(object sender, DWebBrowserEvents2_WindowSetResizableEvent e)
		{
		}

		private void _browser_WindowSetTop(object sender, DWebBrowserEvents2_WindowSetTopEvent e)
		{
			Top = e.top;
		}

		private void _browser_WindowSetWidth(object sender, DWebBrowserEvents2_WindowSetWidthEvent e)
		{
			var diff = Width - _browser.Width;
			Width = e.width + diff;
		}

		private void _browser_TitleChange(object sender, DWebBrowserEvents2_TitleChangeEvent e)
		{
			Text = e.text;
		}

		private void _browser_DocumentComplete(object sender, DWebBrowserEvents2_DocumentCompleteEvent e)
		{
		}

		private void _browser_NewWindow3(object sender, DWebBrowserEvents2_NewWindow3Event e)
		{
			try
			{
				if (_portalWindow == null)
				{
					// Without a portal window, ppDisp stays unset and no form is created for the
					// pop-up.
					return;
				}

				string info = string.Format(CultureInfo.InvariantCulture, "NewWindow3 occured: url: {0} flags: {1} context: {2}", e.bstrUrl, e.dwFlags, e.bstrUrlContext);
				_portalWindow.DebugOut(OutputType.Html, info);

				var tempAdvice = new OfflineSearchAdvice(_portalWindow, _contextHelpManager, _applicationCallback);
				object tempApplication = tempAdvice.OpenNewWindow(this);
				e.ppDisp = tempApplication;
			}
			catch (Exception ex)
			{
				ExceptionDialogs.ShowExceptionToCustomer(ex);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(OfflineSearchAdvice));
			this._browser = new AxSHDocVw.AxWebBrowser();
			System.ComponentModel.ISupportInitialize tempBrowserInit = this._browser;
			tempBrowserInit.BeginInit();
			this.SuspendLayout();
			// 
			// _browser
			// 
			this._browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this._browser.Enabled = true;
			this._browser.Location = new System.Drawing.Point(0, 0);
			this._browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_browser.OcxState")));
			this._browser.TabIndex = 2;
			this._browser.WindowSetWidth += new AxSHDocVw.DWebBrowserEvents2_WindowSetWidthEventHandler(this._browser_WindowSetWidth);
			this._browser.WindowSetTop += new AxSHDocVw.DWebBrowserEvents2_WindowSetTopEventHandler(this._browser_WindowSetTop);
			this._browser.WindowSetResizable += new AxSHDocVw.DWebBrowserEvents2_WindowSetResizableEventHandler(this._browser_WindowSetResizable);
			this._browser.TitleChange += new AxSHDocVw.DWebBrowserEvents2_TitleChangeEventHandler(this._browser_TitleChange);
			this._browser.WindowSetLeft += new AxSHDocVw.DWebBrowserEvents2_WindowSetLeftEventHandler(this._browser_WindowSetLeft);
			this._browser.WindowSetHeight += new AxSHDocVw.DWebBrowserEvents2_WindowSetHeightEventHandler(this._browser_WindowSetHeight);
			this._browser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this._browser_DocumentComplete);
			this._browser.WindowClosing += new AxSHDocVw.DWebBrowserEvents2_WindowClosingEventHandler(this._browser_WindowClosing);
			this._browser.NewWindow3 += new AxSHDocVw.DWebBrowserEvents2_NewWindow3EventHandler(this._browser_NewWindow3);
			// 
			// OfflineSearchAdvice
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1000, 720);
			this.Controls.Add(this._browser);
			this.Location = new System.Drawing.Point(90, 90);
			this.Name = "OfflineSearchAdvice";
			this.StartPosition = FormStartPosition.Manual;
			tempBrowserInit.EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
