using System;
using System.Diagnostics;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>Window handles of the process the components run in.</summary>
	public class WindowHandles
	{
		/// <summary>The main window of the host process (zero without one): owner of the components' dialogs.</summary>
		public IntPtr GetMainProcessWindowHandle()
		{
			using (Process process = Process.GetCurrentProcess())
			{
				return process.MainWindowHandle;
			}
		}
	}
}
