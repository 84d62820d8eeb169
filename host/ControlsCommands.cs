using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Lannetra.Common.UI.BankingInfo;
using Lannetra.Components.Elster.UI.IpControl;
using Lannetra.Components.ElsterService;
using Lannetra.Components.ElsterUiLibrary;
using Stubs.ElsterService;

namespace ElsterHost
{
	/// <summary>
	/// The controls and dialogs that the host places in its own windows (IP address, bank account,
	/// PIN) and the client of the maker's service. A window command fills in its arguments as the user would type
	/// them; "--close N" closes the window N seconds after it is shown (else the user closes it).
	/// </summary>
	internal static class ControlsCommands
	{
		[Command("ip", "ip [S1 S2 S3 S4] [--close N]   the IP control: types the four sections, prints the address")]
		private static int Ip(string[] args)
		{
			int? close = TakeClose(ref args);
			var ipControl = new IPControl { Location = new Point(110, 20) };
			using (Form form = HostForm("IP-Adresse", new Size(300, 110), close))
			{
				form.Controls.Add(new Label { Text = "IP-Adresse:", Location = new Point(12, 24), AutoSize = true });
				form.Controls.Add(ipControl);
				form.Shown += (s, e) =>
				{
					for (int i = 0; i < args.Length && i < 4; i++)
						TypeKeys(ipControl, "txt" + (i + 1), args[i]);
				};
				form.ShowDialog();
			}
			Console.WriteLine("Ip: " + ipControl.Ip);
			return 0;
		}

		[Command("banking", "banking [IBAN] [--calc BLZ KONTO] [--close N]   the bank account control: types the IBAN (or computes it in \"BLZ + Konto-Nr.\"), validates it")]
		private static int Banking(string[] args)
		{
			int? close = TakeClose(ref args);
			List<string> list = args.ToList();
			int c = list.IndexOf("--calc");
			string[] calc = c < 0 ? null : list.Skip(c + 1).Take(2).ToArray();
			if (c >= 0)
				list.RemoveRange(c, 3);

			var banking = new BankingInfo2 { Location = new Point(12, 12) };
			bool valid = true;
			using (Form form = HostForm("Bankverbindung", new Size(390, 130), close))
			{
				form.Controls.Add(banking);
				form.Shown += (s, e) =>
				{
					if (list.Count > 0)
						Type(banking, "_maskedTextBoxIBAN", list[0]);
					if (calc != null)
					{
						FillWhenOpen<CalculateIBAN>(dialog =>
						{
							Type(dialog, "_textBoxBLZ", calc[0]);
							Type(dialog, "_textBoxAccountNumber", calc[1]);
							if (close.HasValue)
								After(close.Value, () => Click(dialog, "_buttonOK"));
						});
						((Button)banking.Controls.Find("_buttonBLZKonto", false).Single()).PerformClick();
					}
				};
				// as the host does before it stores the account: an invalid IBAN is reported (by a message box when
				// the user works the window, else here)
				form.FormClosing += (s, e) => e.Cancel = !(valid = banking.ValidateIBAN(!close.HasValue)) && !close.HasValue;
				form.ShowDialog();
			}
			Console.WriteLine("IBAN:          " + banking.IBAN + (valid ? "" : "   (ungültig)"));
			Console.WriteLine("BIC:           " + banking.BIC);
			Console.WriteLine("Bank:          " + banking.BankName);
			Console.WriteLine("BLZ:           " + banking.BLZ);
			Console.WriteLine("Kontonummer:   " + banking.BankAccountNumber);
			return valid ? 0 : 1;
		}

		[Command("pin", "pin CERTFILE [PIN] [--save] [--close N]   the PIN dialog for a software certificate (.pfx): types the PIN, presses OK")]
		private static int Pin(string[] args)
		{
			int? close = TakeClose(ref args);
			bool save = args.Contains("--save");
			args = args.Where(a => a != "--save").ToArray();
			string file = args[0];

			using (var dialog = new PinDialog
			{
				CertificateName = Path.GetFileNameWithoutExtension(file),
				CertificateType = "Software-Zertifikat",
				// the host's checks: the certificate file is there, and the PIN opens it
				CertificateExists = () => File.Exists(file),
				IsPinValid = pin => IsPinOfCertificate(file, pin)
			})
			{
				// the PIN is typed and OK pressed; where the dialog refuses the PIN, it is closed a second later
				if (close.HasValue)
					CloseAfter(dialog, close.Value, () => Click(dialog, "btnOk"));
				dialog.Shown += (s, e) =>
				{
					if (args.Length > 1)
						Type(dialog, "txtPin", args[1]);
					if (save)
					{
						var saveBox = (CheckBox)dialog.Controls.Find("chkBx", false).Single();
						saveBox.Focus();
						saveBox.CheckState = CheckState.Checked;
					}
				};

				DialogResult result = dialog.ShowDialog();
				Console.WriteLine("Ergebnis:   " + result);
				Console.WriteLine("PIN:        " + (result == DialogResult.OK ? dialog.Pin : ""));
				Console.WriteLine("Speichern:  " + dialog.SavePin);
				return result == DialogResult.OK ? 0 : 1;
			}
		}

		private static bool IsPinOfCertificate(string file, string pin)
		{
			try
			{
				using (new X509Certificate2(file, pin))
					return true;
			}
			catch (CryptographicException)
			{
				return false;
			}
		}

		[Command("errorinfo", "errorinfo ID   the explanation of an error id from the maker's service (setting ElsterServiceUrl)")]
		private static int ErrorInfoCommand(string[] args)
		{
			using (ServiceStandIn())
			using (var client = new DataServiceClient())
			{
				try
				{
					Print(client.GetErrorInfo(args[0]));
				}
				catch (ServiceException ex)
				{
					Console.WriteLine("ServiceException: " + ex.Message + (ex.InnerException == null ? "" : " (" + ex.InnerException.Message + ")"));
					return 1;
				}
			}
			return 0;
		}

		[Command("service-cache", "service-cache FILE [ID...] [--regulation FILE]   add error ids (and the regulation) to the cache file, read it back")]
		private static int ServiceCache(string[] args)
		{
			List<string> list = args.ToList();
			int r = list.IndexOf("--regulation");
			Service service = Service.FromXml(list[0]) ?? new Service();
			if (r > 0)
			{
				service.NewTransmissionRegulation = NewTransmissionRegulation.FromFile(list[r + 1]);
				list.RemoveRange(r, 2);
			}
			using (ServiceStandIn())
			using (var client = new DataServiceClient())
			{
				foreach (string id in list.Skip(1).Where(id => service.ErrorInfoList.All(e => e.Id != id)))
					service.ErrorInfoList.Add(client.GetErrorInfo(id));
			}
			service.ToXml(list[0], true);

			Service cached = Service.FromXml(list[0]);
			foreach (ErrorInfo info in cached.ErrorInfoList)
				Print(info);
			if (cached.NewTransmissionRegulation != null)
				Print(cached.NewTransmissionRegulation);
			return 0;
		}

		[Command("regulation", "regulation FILE   read a new-transmission regulation (Nutze_Neue_Technologie) from XML")]
		private static int Regulation(string[] args)
		{
			NewTransmissionRegulation regulation = NewTransmissionRegulation.FromFile(args[0]);
			if (regulation == null)
			{
				Console.WriteLine("Keine Regelung: " + args[0]);
				return 1;
			}
			Print(regulation);
			return 0;
		}

		/// <summary>
		/// Starts the stand-in of the maker's service where the address setting points at this machine.
		/// </summary>
		private static IDisposable ServiceStandIn()
		{
			var url = new Uri(string.Format(CultureInfo.InvariantCulture, Installation.Setting("ElsterServiceUrl"), "s", "p"));
			return url.IsLoopback ? new ElsterServiceServer(url.Port) : null;
		}

		private static void Print(ErrorInfo info)
		{
			Console.WriteLine("FehlerInfo " + info.Id);
			Console.WriteLine("  Ursache:           " + info.Explanation);
			Console.WriteLine("  Abhilfe:           " + info.Workaround);
			Console.WriteLine("  Fehlertextanzeige: " + info.ShowEricError);
			Console.WriteLine("  Weitere Infos:     " + info.AdditionalInfo);
		}

		private static void Print(NewTransmissionRegulation regulation)
		{
			Console.WriteLine(NewTransmissionRegulation.Ident);
			if (regulation.MaterialNumberList != null)
				Console.WriteLine("  Materialnummern (" + regulation.MaterialNumberList.Operator + "): "
					+ string.Join(", ", regulation.MaterialNumberList.Items.Select(i => i.Value)));
			if (regulation.TaxTypeList != null)
				Console.WriteLine("  Steuerarten (" + regulation.TaxTypeList.Operator + "): "
					+ string.Join(", ", regulation.TaxTypeList.Items.Select(i => i.Value)));
		}

		/// <summary>
		/// Puts the text into the named box of the control, as the user would type it.
		/// </summary>
		private static void Type(Control owner, string name, string text)
		{
			Control box = owner.Controls.Find(name, true).Single();
			box.Focus();
			box.Text = text;
		}

		/// <summary>
		/// Types the text key by key, starting in the named box: each key reaches the box that has the focus (as a
		/// keyboard's does) as the messages of a keystroke (key down, character, key up), so the box and its owner
		/// handle it as the user's key, and a key that moves the focus sends the next keys to the next box.
		/// </summary>
		private static void TypeKeys(Control owner, string name, string text)
		{
			owner.Controls.Find(name, true).Single().Focus();
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (char c in text)
			{
				Control box = owner.FindForm().ActiveControl;
				while (box is ContainerControl container && container.ActiveControl != null)
					box = container.ActiveControl;
				IntPtr key = (IntPtr)(char.IsLetterOrDigit(c) ? char.ToUpperInvariant(c) : 0);
				// WM_KEYDOWN, WM_CHAR, WM_KEYUP
				wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x100, key, (IntPtr)1) });
				wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x102, (IntPtr)c, (IntPtr)1) });
				wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x101, key, (IntPtr)1) });
			}
		}

		/// <summary>
		/// Clicks the named button of the window as the user does (the focus moves to it first).
		/// </summary>
		private static bool Click(Control owner, string name)
		{
			var button = (Button)owner.Controls.Find(name, true).Single();
			button.Focus();
			button.PerformClick();
			return true;
		}

		/// <summary>
		/// A host window with an OK button; with a close time it closes itself that many seconds after it is shown.
		/// </summary>
		private static Form HostForm(string text, Size clientSize, int? closeSeconds)
		{
			var form = new Form { Text = text, ClientSize = clientSize, StartPosition = FormStartPosition.CenterScreen };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			ok.Location = new Point(clientSize.Width - ok.Width - 12, clientSize.Height - ok.Height - 12);
			form.Controls.Add(ok);
			form.AcceptButton = ok;
			if (closeSeconds.HasValue)
				CloseAfter(form, closeSeconds.Value);
			return form;
		}

		/// <summary>
		/// Closes the form that many seconds after it is shown (after the finishing step, such as a click on OK,
		/// where one is given). A dialog of the component open above it (a message) is closed first, a second
		/// after it was found there.
		/// </summary>
		private static void CloseAfter(Form form, int seconds, Func<bool> finish = null)
		{
			Form waiting = null;
			form.Shown += (s, e) => After(seconds, () =>
			{
				if (!form.Visible)
					return true;
				Form top = Application.OpenForms[Application.OpenForms.Count - 1];
				if (top != form)
				{
					if (top == waiting)
						top.Close();
					waiting = top;
					return false;
				}
				if (finish != null)
				{
					// not in this tick: the step may open a dialog, which the next ticks must see
					form.BeginInvoke(finish);
					finish = null;
					return false;
				}
				form.Close();
				return true;
			});
		}

		/// <summary>
		/// Runs the action that many seconds from now, and again every second until it returns true.
		/// </summary>
		private static void After(int seconds, Func<bool> action)
		{
			var timer = new Timer { Interval = Math.Max(1, seconds * 1000) };
			timer.Tick += (s, e) =>
			{
				timer.Interval = 1000;
				if (action())
					timer.Stop();
			};
			timer.Start();
		}

		/// <summary>
		/// Fills a dialog of that type as soon as the component opens it (as the user would).
		/// </summary>
		private static void FillWhenOpen<T>(Action<T> fill) where T : Form
		{
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (dialog != null)
				{
					timer.Stop();
					fill(dialog);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Takes "--close N" out of the arguments; null when not given.
		/// </summary>
		private static int? TakeClose(ref string[] args)
		{
			List<string> list = args.ToList();
			int i = list.IndexOf("--close");
			if (i < 0 || i + 1 >= list.Count)
				return null;
			int seconds = int.Parse(list[i + 1], CultureInfo.InvariantCulture);
			list.RemoveRange(i, 2);
			args = list.ToArray();
			return seconds;
		}
	}
}
