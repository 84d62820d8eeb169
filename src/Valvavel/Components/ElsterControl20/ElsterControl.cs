using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Lannetra.Components.Elster.DataServer;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The list of the 2.0 containers: the panel's list (Tallatix.Components.ElsterControl.ElsterControl) for the
	/// data folder and application the host set. The 2.0 host answers no rights requests, so actions that need
	/// rights are refused.
	/// </summary>
	public class ElsterControl : Tallatix.Components.ElsterControl.ElsterControl
	{
		public ElsterControl(bool isIntegratedInOutbox) : base(isIntegratedInOutbox)
		{
		}

		public string DataPath { get; set; }
		public string AppId { get; set; }

		public void Initialize(ElsterController controller, IDataServer dataServer)
		{
			Initialize(null, controller, dataServer);
		}

		/// <summary>Empties the list.</summary>
		public void Clear()
		{
			foreach (GridEX grid in Controls.Find("elsterGrid", true).OfType<GridEX>())
			{
				grid.DataSource = null;
			}
		}
	}
}
