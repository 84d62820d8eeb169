using System;
using System.IO;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	/// <summary>
	/// Started by the ELSTER panels before they open the database: when the data folder still holds the old
	/// ELSTER database (Elster.sdb) and no Magpie database, the update assistant takes it over into Magpie.sdb.
	/// After a failed update (dbuFailed) the assistant shows its result page only.
	/// </summary>
	public class ElsterDbUpdateAssistant
	{
		public string DataPath { get; set; }

		public string AppId { get; set; }

		/// <summary>
		/// Runs the update where one is due. Returns false when the ELSTER database cannot be used: the update
		/// failed now or before, or another one is running.
		/// </summary>
		public bool StartElsterDbUpdate(IntPtr parentWindow)
		{
			using (var sheet = new ElsterDbUpdateAssistantSheet())
			{
				sheet.DataPath = DataPath;
				sheet.AppId = AppId;
				string dataPath = sheet.DataPath;
				if (string.IsNullOrEmpty(dataPath) ||
					!File.Exists(Path.Combine(dataPath, "Elster.sdb")) ||
					File.Exists(Path.Combine(dataPath, "dbuDone")) ||
					File.Exists(Path.Combine(dataPath, "Magpie.sdb")))
				{
					// Nothing to update: no old database, or the update has been done.
					return true;
				}
				sheet.StartDbUpdateAssi();
				return sheet.PageResult != null && sheet.PageResult.updateSucceeded;
			}
		}
	}
}
