using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lannetra.Components.Elster.LstbStateChecker;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The outbox of the 2.0 containers: the open tax cases. Sending, configuring and deleting are the host's
	/// (the 2.0 containers have no buttons for them).
	/// </summary>
	public class AusgangskorbControl : HistoryControl
	{
		public AusgangskorbControl()
		{
			_elsterListControl.UserSettingsKey = "AusgangsKorb";
		}

		protected override string ContextHelpRegistrationString
		{
			get { return "Valvavel.Components.ElsterControl20.AusgangskorbControl"; }
		}

		/// <summary>The 2.0 outbox has no button to delete the faulty cases; nothing to enable.</summary>
		public void EnableButtonDelete()
		{
		}

		/// <summary>Lists the LStB cases whose protocol reports errors after a repeated retrieval.</summary>
		public void ShowLstbErrorStateHinweis()
		{
			string cases = string.Join("", EcObject.LstbStateChecker.CheckErroneousCases()
				.Select(entity => string.Format("<li>LStB {0} erstellt am {1}</li>",
					Tallatix.Components.ElsterControl.ElsterControl.GetZeitraum(entity.TaxType, entity.Code.ToString(CultureInfo.InvariantCulture), entity.Year.ToString(CultureInfo.InvariantCulture)),
					entity.DateDelivered.ToString("dd.MM.yyyy HH:mm:ss"))));
			if (string.IsNullOrEmpty(cases))
			{
				return;
			}
			var message = new StringBuilder();
			message.Append("<p>In den Protokollen von Lohnsteuerbescheinigungen (LStB), für die ursprünglich der Status \"Erfolgreich verarbeitet\" gemeldet wurde, werden Fehler für folgende Vorgänge angezeigt:</p>");
			message.Append("<p><ul>").Append(cases).Append("</ul></p>");
			var box = new LstbStateErrorMessageBox();
			box.SetHeader("Fehler nach erneuter LStB Protokollabholung");
			box.SetMessage(message.ToString());
			box.Closed += (s, e) =>
			{
				if (box.CheckBoxState && box.DialogResult == DialogResult.OK)
				{
					EcObject.LstbStateChecker.DeactivateChecker();
				}
			};
			box.Show(this);
		}
	}
}
