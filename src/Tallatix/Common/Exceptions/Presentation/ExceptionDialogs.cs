using System;
using System.Windows.Forms;

namespace Tallatix.Common.Exceptions.Presentation
{
	/// <summary>
	/// Shows an error: to the customer its message, to the developer the whole exception.
	/// </summary>
	public static class ExceptionDialogs
	{
		public static void ShowExceptionToCustomer(Exception ex)
		{
			if (ex is SilentAbortException)
				return;
			MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowExceptionToDeveloper(Exception ex)
		{
			MessageBox.Show(ex.ToString(), "Fehler (Entwickler)", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
