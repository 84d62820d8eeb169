using System;
using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Second part of the event provider (interop declaration): the events of DMenuEvents_Event on its add_/remove_
	/// methods, and the release of all sinks and of the connection point when it is disposed or finalized.
	/// </summary>
	internal sealed partial class DMenuEvents_EventProvider
	{
		event DMenuEvents_OnInitMenuEventHandler DMenuEvents_Event.OnInitMenu
		{
			add { add_OnInitMenu(value); }
			remove { remove_OnInitMenu(value); }
		}

		event DMenuEvents_OnBeforeMenuItemChangeEventHandler DMenuEvents_Event.OnBeforeMenuItemChange
		{
			add { add_OnBeforeMenuItemChange(value); }
			remove { remove_OnBeforeMenuItemChange(value); }
		}

		event DMenuEvents_OnMenuItemChangeEventHandler DMenuEvents_Event.OnMenuItemChange
		{
			add { add_OnMenuItemChange(value); }
			remove { remove_OnMenuItemChange(value); }
		}

		~DMenuEvents_EventProvider()
		{
			Release();
		}

		/// <summary>
		/// Unadvises every sink and releases the connection point.
		/// </summary>
		private void Release()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (DMenuEvents_SinkHelper sink in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sink.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			catch (Exception)
			{
				// the COM object may be gone already
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
	}
}
