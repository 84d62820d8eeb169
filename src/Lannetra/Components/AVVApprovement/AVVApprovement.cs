using System.Windows.Forms;
using Microsoft.Win32;

namespace Lannetra.Components.AVVApprovement
{
	/// <summary>
	/// The user's approval of the data-processing agreement (AVV) of a service, kept per agreement URL
	/// in HKCU\Software\Tallatix\AVVApprovement.
	/// </summary>
	public class AVVApprovement
	{
		public enum ApprovalState
		{
			NotApproved,
			Approved,
		}

		private const string Key = @"Software\Tallatix\AVVApprovement";
		private readonly string _url;

		public AVVApprovement(string url)
		{
			_url = url;
		}

		public ApprovalState GetApprovalState2()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
			{
				return key?.GetValue(_url) as string == "1" ? ApprovalState.Approved : ApprovalState.NotApproved;
			}
		}

		public bool SetApproval()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
			{
				key.SetValue(_url, "1");
			}
			return true;
		}

		/// <summary>
		/// Asks the user unless the agreement is approved already; true when it is approved afterwards.
		/// </summary>
		public bool RequestApproval()
		{
			if (GetApprovalState2() == ApprovalState.Approved)
				return true;
			string text = "Für diesen Service ist Ihre Zustimmung zur Auftragsverarbeitung nötig:\r\n" + _url + "\r\n\r\nStimmen Sie zu?";
			if (MessageBox.Show(text, "Auftragsverarbeitung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return false;
			return SetApproval();
		}
	}
}
