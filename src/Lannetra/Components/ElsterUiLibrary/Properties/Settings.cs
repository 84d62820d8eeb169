/*
 * Stores per-user window placement through ApplicationSettingsBase. Default is one synchronized
 * instance shared by all callers.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Lannetra.Components.ElsterUiLibrary.Properties
{
	/// <summary>The user settings of the ELSTER dialogs: where the content window was last.</summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>
		/// The default text converts to a Rectangle at 0, 0, 1000 wide and 700 high.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0, 0, 1000, 700")]
		public Rectangle WindowPosition
		{
			get { return (Rectangle)this["WindowPosition"]; }
			set { this["WindowPosition"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("Normal")]
		public FormWindowState WindowState
		{
			get { return (FormWindowState)this["WindowState"]; }
			set { this["WindowState"] = value; }
		}
	}
}
