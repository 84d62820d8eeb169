/*
 * Reads the screen's dpi once, on the first GetInstance, and scales values designed for 96 dpi by
 * dpi/96, rounded; at 144 dpi, ScaleX(10) returns 15.
 */
using System;
using System.Drawing;

namespace Tallatix.Common.HighDPI
{
	/// <summary>
	/// Scales sizes designed for 96 dpi to the dpi of the screen.
	/// </summary>
	public class HighDPIHelper
	{
		private static HighDPIHelper _instance;
		private readonly float _dpiX;
		private readonly float _dpiY;

		private HighDPIHelper()
		{
			// A Graphics made from the zero window handle belongs to the desktop, so it gives the
			// screen's dpi.
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				_dpiX = graphics.DpiX;
				_dpiY = graphics.DpiY;
			}
		}

		public static HighDPIHelper GetInstance()
		{
			return _instance ?? (_instance = new HighDPIHelper());
		}

		public int ScaleX(int value)
		{
			return (int)Math.Round(value * _dpiX / 96f);
		}

		public int ScaleY(int value)
		{
			return (int)Math.Round(value * _dpiY / 96f);
		}

		public int GetDPIY()
		{
			return (int)Math.Round(_dpiY);
		}
	}
}
