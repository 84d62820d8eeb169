using System;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// Jobs 14-22, the ELSTER panel: what the user sees and does, through the panel's own classes as the host
	/// joins them. Dialogs are answered by a timer as a user would.
	/// </summary>
	[Collection("DataServer")]
	public class PanelDialogTests
	{
		/// <summary>Does the action on the next dialog that opens (polled by a timer while the dialog is modal).</summary>
		internal static void OnNextDialog(Action<Form> answer)
		{
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
				if (dialog == null)
					return;
				timer.Stop();
				timer.Dispose();
				answer(dialog);
			};
			timer.Start();
		}

		internal static T Find<T>(Control parent, Func<T, bool> which) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T t && which(t))
					return t;
				T inner = Find(c, which);
				if (inner != null)
					return inner;
			}
			return null;
		}

		internal static void Click(Form dialog, string text)
		{
			Find<Button>(dialog, b => b.Text.Replace("&", "") == text).PerformClick();
		}

		[Fact]
		public void Job15_TheHistoryTimespanDialogReturnsTheChosenSpan()
		{
			OnNextDialog(d => Click(d, "OK"));
			Assert.True(ElsterTaskDialogs.UserChoosedCurrentYearForDisplayInElsterCentral("Das Jahr 2026 anzeigen"));

			OnNextDialog(d =>
			{
				Find<RadioButton>(d, r => r.Text == "Frühere Jahre anzeigen").Checked = true;
				Click(d, "OK");
			});
			Assert.False(ElsterTaskDialogs.UserChoosedCurrentYearForDisplayInElsterCentral("Das Jahr 2026 anzeigen"));
		}

		[Fact]
		public void Job16_TheDataProtectionNoteIsConfirmedOnlyWithTheBoxTicked()
		{
			Options.UserDidReadEricDataProtection = false;
			bool okEnabledBeforeTicking = true;
			OnNextDialog(d =>
			{
				okEnabledBeforeTicking = Find<Button>(d, b => b.Text == "OK").Enabled;
				Click(d, "Abbrechen");
			});
			Assert.False(ElsterTaskDialogs.UserDidReadEricDataProtectionNote(null));
			Assert.False(okEnabledBeforeTicking);
			Assert.False(Options.UserDidReadEricDataProtection);

			OnNextDialog(d =>
			{
				Find<CheckBox>(d, c => true).Checked = true;
				Click(d, "OK");
			});
			Assert.True(ElsterTaskDialogs.UserDidReadEricDataProtectionNote(null));
			Assert.True(Options.UserDidReadEricDataProtection);
			Options.UserDidReadEricDataProtection = false;
		}
	}
}
