/*
 * Serves as the COM-visible entry point that manages at most one shared PortalWindowForm per
 * instance, creating it on demand and replacing it when it is closing or disposed. Most entry
 * points get the form through GetCurrentWindowForm, forward the call, and route any exception to
 * ShowException, which picks the developer or customer dialog from the help manager's debug flag.
 * The help manager set through SetContextHelpManager is handed to a form only when that form is
 * created, so it must be set beforehand to reach it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Tallatix.Common.Exceptions;
using Tallatix.Common.Exceptions.Presentation;

namespace Tallatix.Common.UI.PortalWindow
{
	[ComVisible(true)]
	[Guid("1E6927EE-59FC-413F-9A9F-32430062302D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IPortalWindow40))]
	[ProgId("Tallatix.Common.UI.PortalWindow40")]
	// ReSharper disable once InconsistentNaming
	public class PortalWindowImplementation40 : IPortalWindow40, IDisposable
	{
		private static readonly VALVAVEL.Core.Diagnostics.LoggingV4.Logger ValvavelLogger = VALVAVEL.Core.Diagnostics.LoggingV4.LogManager.GetCurrentClassLogger();

		private PortalWindowForm _portalWindowForm;
		private LxContextHelpManagerLib.ILXContextHelpManager _contextHelpManager;

		public PortalWindowImplementation40()
		{
		}

		private PortalWindowForm GetCurrentWindowForm()
		{
			return GetCurrentWindowForm(PortalWindowMode.Main);
		}

		/// <summary>
		/// A closing form is finished off by running its exit timer handler directly, then disposed
		/// and dropped. The mode matters only when a new form is created; an existing form is
		/// reused whatever its mode. DoEvents lets queued window messages run before the new form
		/// is returned.
		/// </summary>
		private PortalWindowForm GetCurrentWindowForm(PortalWindowMode mode)
		{
			#region HandleIsClosing
			if (_portalWindowForm != null)
			{
				if (_portalWindowForm.IsClosing)
				{
					_portalWindowForm.ExitTimerTick(null, null);
					_portalWindowForm.Dispose();
					_portalWindowForm = null;
				}
			}
			#endregion

			if ((_portalWindowForm == null) || _portalWindowForm.IsDisposed)
			{
				_portalWindowForm = new PortalWindowForm(mode);
				if (_portalWindowForm != null)
				{
					_portalWindowForm.SetContextHelpManager(_contextHelpManager);
					System.Windows.Forms.Application.DoEvents();
				}
			}

			return _portalWindowForm;
		}

		// ReSharper disable once InconsistentNaming
		[SuppressMessage("Microsoft.Naming", "CA1720:DoNotUsePrimitiveTypeNamesInIdentifiers")]
		public bool RunPreProcessControlMessage(long hWnd, int nMes, int wPar, int lPar)
		{
			// Rebuilds a WinForms message from the raw values; getting the form creates one if
			// none exists. Enter and Escape key hits that the form did not consume start a search
			// or close the window. Returning true tells the caller the message was handled.
			var msg = Message.Create(new IntPtr(hWnd), nMes, new IntPtr(wPar), new IntPtr(lPar));
			var processed = false;
			var form = GetCurrentWindowForm();
			if (form != null)
			{
				var state = form.PreProcessControlMessage(ref msg);
				if (state == PreProcessControlState.MessageProcessed)
				{
					processed = true;
				}
				else if (msg.Msg == (int)PreProcessControlMessages.KeyboardHit)
				{
					if (msg.WParam.ToInt32() == (int)KeyCodeRef.VK_ENTER)
					{
						form.StartSearchFromSearchBox();
						processed = true;
					}
					else if (msg.WParam.ToInt32() == (int)KeyCodeRef.VK_ESCAPE)
					{
						form.CloseWindowByUserAction();
						processed = true;
					}
				}
			}
			return processed;
		}

		public void CloseWindow()
		{
			try
			{
				if (_portalWindowForm == null)
				{
					return;
				}
				if (_portalWindowForm.IsDisposed)
				{
					_portalWindowForm = null;
					return;
				}

				// The field is cleared before closing, so if CloseWindow throws, this instance no
				// longer holds the form and the next request creates a new one.
				var tempWindowForm = _portalWindowForm;
				_portalWindowForm = null;
				tempWindowForm.CloseWindow();
				tempWindowForm.Dispose();
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		public void OpenBusinessPortal(int hwndOwner, string urlPortal)
		{
			OpenBusinessPortalEx(hwndOwner, urlPortal, false, string.Empty);
		}

		public void OpenBusinessPortalEx(int hwndOwner, string urlPortal, bool bModal, string postData)
		{
			try
			{
				if (bModal)
				{
					// A modal request uses its own form, disposed once its OpenBusinessPortalEx
					// returns; the shared form is left untouched.
					using (var newForm = new PortalWindowForm(PortalWindowMode.BusinessPlatform))
					{
						newForm.SetContextHelpManager(_contextHelpManager);
						newForm.OpenBusinessPortalEx(hwndOwner, urlPortal, bModal, postData);
					}
				}
				else
				{
					var tempWindowForm = GetCurrentWindowForm(PortalWindowMode.BusinessPlatform);
					if (tempWindowForm != null)
					{
						// A request whose owner is the portal form itself is ignored. Reading
						// Handle creates the window handle if it does not exist yet.
						if (tempWindowForm.Handle == new IntPtr(hwndOwner))
						{
							return;
						}
						tempWindowForm.OpenBusinessPortalEx(hwndOwner, urlPortal, bModal, postData);
					}
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		public void OpenHip(int parentwindow, PortalWindowMode mode, string urlPortal, string urlHip, string helpItemId)
		{
			try
			{
				var tempWindowForm = GetCurrentWindowForm(mode);
				if (tempWindowForm != null)
				{
					if (tempWindowForm.Handle == new IntPtr(parentwindow))
					{
						return;
					}
					tempWindowForm.OpenHip(parentwindow, mode, urlPortal, urlHip, helpItemId);
				}
			}
#pragma warning disable CA1031 // Do not catch general exception types
			catch (SilentAbortException)
			{
				// this exception is needed to silently abort the logging in process
				// due to be unable to connect
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
#pragma warning restore CA1031 // Do not catch general exception types
		}

		public void OpenSearchWindow(int parentwindow, string url, PortalWindowMode mode, string searchterm)
		{
			try
			{
				// ignore old value of parentwindow, because search window uses help manager window and we can just use the help manager window.
				var tempWindowForm = GetCurrentWindowForm();
				if (tempWindowForm != null)
				{
					tempWindowForm.OpenSearchWindow(parentwindow, url, mode, searchterm);
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		public void SetContextHelpManager(object manager)
		{
			try
			{
				// A null manager disposes this whole object, both the form and the held COM
				// manager. A manager of another type is stored as null. Forms already created keep
				// the manager they got.
				if (manager != null)
				{
					_contextHelpManager = manager as LxContextHelpManagerLib.ILXContextHelpManager;
				}
				else
				{
					Dispose();
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		public int GetHWnd()
		{
			try
			{
				if (_portalWindowForm == null)
				{
					return 0;
				}
				if (_portalWindowForm.IsDisposed)
				{
					_portalWindowForm = null;
					return 0;
				}
				// ToInt32 throws OverflowException for a handle value outside the int range; the
				// catch then shows the error and 0 is returned.
				return _portalWindowForm.Handle.ToInt32();
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}

			return 0;
		}

		public void ShowWindow(bool bShow)
		{
			try
			{
				if (_portalWindowForm == null)
				{
					return;
				}
				if (_portalWindowForm.IsDisposed)
				{
					_portalWindowForm = null;
					return;
				}
				if (bShow == _portalWindowForm.Visible)
				{
					return;
				}

				if (bShow)
				{
					_portalWindowForm.Show();
				}
				else
				{
					_portalWindowForm.Hide();
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public AdviceDialogResult OpenSearchOfflineAdvice(int parentwindow)
		{
			// Cancel is returned when no form can be obtained or an exception occurs.
			var result = AdviceDialogResult.Cancel;
			try
			{
				var tempWindowForm = GetCurrentWindowForm();
				if (tempWindowForm != null)
				{
					result = tempWindowForm.OpenAdviceWindow(parentwindow);
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
			return result;
		}

		public void CheckAutoCloseWindow()
		{
			try
			{
				if (_portalWindowForm == null)
				{
					return;
				}
				if (_portalWindowForm.IsDisposed)
				{
					_portalWindowForm = null;
					return;
				}

				// Unlike the other entry points, this never creates a form when none exists. If
				// the existing form is closing, however, GetCurrentWindowForm still replaces it
				// with a new Main form.
				var tempWindowForm = GetCurrentWindowForm();
				if (tempWindowForm != null)
				{
					tempWindowForm.CheckAutoCloseWindow();
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_portalWindowForm != null)
				{
					if (_portalWindowForm.IsDisposed == false)
					{
						_portalWindowForm.Dispose();
						_portalWindowForm = null;
					}
				}
			}

			// The COM manager is released even when called without disposing; a release failure is
			// shown and the reference is still dropped.
			if (_contextHelpManager != null)
			{
				try
				{
					Marshal.ReleaseComObject(_contextHelpManager);
				}
				catch (Exception ex)
				{
					ShowException(ex);
				}
				_contextHelpManager = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void ShowException(Exception ex)
		{
			if (_contextHelpManager == null)
			{
				ExceptionDialogs.ShowExceptionToCustomer(ex);
			}
			else
			{
				if (_contextHelpManager.IsDebug() != 0)
				{
					ExceptionDialogs.ShowExceptionToDeveloper(ex);
				}
				else
				{
					ExceptionDialogs.ShowExceptionToCustomer(ex);
				}
			}
		}

		public void OpenSettingsDialog()
		{
			// Shown modally with no owner and disposed when closed; it is not wrapped in the
			// try/catch the other entry points use.
			using (SettingsForm settingsForm = new())
			{
				settingsForm.ShowDialog();
			}
		}
	}
}
