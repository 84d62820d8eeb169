using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Lannetra.Components.Elster.DataServer;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The list of the 2.0 containers: the panel's list (Tallatix.Components.ElsterControl.ElsterControl) for the
	/// data folder and application the host set.
	/// </summary>
	public class ElsterControl : Tallatix.Components.ElsterControl.ElsterControl
	{
		private Tallatix.Components.ElsterControl.ElsterTabContainer _container;

		public ElsterControl(bool isIntegratedInOutbox) : base(isIntegratedInOutbox)
		{
		}

		public string DataPath { get; set; }
		public string AppId { get; set; }

		/// <summary>
		/// The panel's list asks its tab container for the host's rights and its window. The 2.0 containers that hold
		/// this list ask their host for none (017 prints without), so the list gets a tab container that grants them.
		/// </summary>
		public void Initialize(ElsterController controller, IDataServer dataServer)
		{
			if (_container == null)
			{
				_container = new Tallatix.Components.ElsterControl.ElsterTabContainer();
				_container.ElsterRights += (string request, ref bool granted) => granted = true;
				Disposed += (s, e) => _container.Dispose();
			}
			Initialize(_container, controller, dataServer);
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
