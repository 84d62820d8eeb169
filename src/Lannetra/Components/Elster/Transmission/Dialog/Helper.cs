/*
 * Static helpers for the transmission dialog. They read text resources embedded in this assembly,
 * turn a SendCaseType into a German display name and a period string, and provide a small fluent
 * type switch for dispatching on runtime types. Both SendCaseType mappings throw
 * ArgumentOutOfRangeException for send cases they do not list, so a new case needs adding to both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
	static class Helper
	{
		/// <summary>
		/// Reads an embedded resource file <paramref name="resourceName"/> from the current assemblies default namespace
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Does not hapenn")]
		public static string ReadResource(string resourceName)
		{
			// The resource name is prefixed with this class's namespace, so "X.xml" resolves to
			// "Lannetra.Components.Elster.Transmission.Dialog.X.xml"; resources under any other
			// namespace cannot be reached this way.
			string fullResourceName = typeof(Helper).Namespace + "." + resourceName;
			using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
			{
				if (resourceStream != null)
				{
					// Disposing the StreamReader also closes the resource stream, so the outer
					// using disposes it a second time; that double disposal is what the CA2202
					// suppression covers.
					using (var streamReader = new StreamReader(resourceStream))
					{
						return streamReader.ReadToEnd();
					}
				}
				else
				{
					// A missing resource yields null rather than an exception, so callers must
					// check the result.
					return null;
				}
			}
		}

		public static string GetTaxTypeRepresentation(SendCaseType sendCaseType)
		{
			switch (sendCaseType)
			{
				case SendCaseType.UmsatzsteuerAnmeldung:
					return "Umsatzsteuervoranmeldung";

				case SendCaseType.LohnsteuerAnmeldung:
					return "Lohnsteueranmeldung";

				// The yearly and monthly wage tax certificate cases share one label.
				case SendCaseType.LohnsteuerbescheinigungJahr:
				case SendCaseType.LohnsteuerbescheinigungMonat:
					return "Lohnsteuerbescheinigung";

				case SendCaseType.Dauerfristverlängerung:
					return "Dauerfristverlängerung";

				case SendCaseType.ZusammenfassendeMeldung:
					return "Zusammenfassende Meldung";

				case SendCaseType.EBilanz:
					return "E-Bilanz";

				case SendCaseType.EuerFinanzamt:
					return "Einnahmen-Überschuss-Rechnung";

				case SendCaseType.ELStAMAnmeldung:
					return "ELStAM Arbeitnehmer Anmeldung";

				case SendCaseType.ELStAMAbmeldung:
					return "ELStAM Arbeitnehmer Abmeldung";

				case SendCaseType.ELStAMUmmeldung:
					return "ELStAM Arbeitnehmer Ummeldung";

				case SendCaseType.ELStAMAbrufCustom:
				case SendCaseType.ELStAMAbrufSamePeriod:
					return "ELSTAM-Änderungslistenabholung";

				case SendCaseType.Umsatzsteuererklärung:
					return "Umsatzsteuererklärung";

				// Send cases without a label, such as ElsterdatenAbfordern or
				// ElsterdatenBestätigen, throw here.
				default:
					throw new ArgumentOutOfRangeException("sendCaseType");
			}
		}

		public static string GetTaxablePeriodRepresentation(ITaxablePeriodDetails taxablePeriodDetails, SendCaseType sendCaseType)
		{
			// Periodic filings use the period's own formatting, wage tax certificates are forced
			// to month formatting, and annual filings and ELStAM cases are forced to year
			// formatting.
			switch (sendCaseType)
			{
				case SendCaseType.UmsatzsteuerAnmeldung:
				case SendCaseType.LohnsteuerAnmeldung:
				case SendCaseType.ZusammenfassendeMeldung:
					return taxablePeriodDetails.ToString();

				case SendCaseType.LohnsteuerbescheinigungJahr:
				case SendCaseType.LohnsteuerbescheinigungMonat:
					return taxablePeriodDetails.ToString(TaxablePeriodType.Monat);

				case SendCaseType.Dauerfristverlängerung:
				case SendCaseType.Umsatzsteuererklärung:
				case SendCaseType.EBilanz:
				case SendCaseType.EuerFinanzamt:
				case SendCaseType.ELStAMAnmeldung:
				case SendCaseType.ELStAMAbmeldung:
				case SendCaseType.ELStAMUmmeldung:
				case SendCaseType.ELStAMAbrufCustom:
				case SendCaseType.ELStAMAbrufSamePeriod:
					return taxablePeriodDetails.ToString(TaxablePeriodType.Jahr);

				default:
					throw new ArgumentOutOfRangeException("sendCaseType");
			}
		}

		/// <summary>
		/// Adds pattern matching style switch to C#
		/// </summary>
		/// <remarks>http://www.codeproject.com/Tips/361750/A-better-switch-statement-in-Csharp#Typeswitch</remarks>
		public static class TypeSwitch
		{
			/// <summary>
			/// Each Switch serves one value. The first Case whose type matches runs and sets
			/// _handled, and later Case calls are skipped even if they also match. Default runs
			/// only when no Case did.
			/// </summary>
			public sealed class Switch<TSource>
			{
				private readonly TSource _value;
				private bool _handled;

				internal Switch(TSource value)
				{
					this._value = value;
				}

				public Switch<TSource> Case<TTarget>(Action<TTarget> action) where TTarget : TSource
				{
					// A null value matches no Case because the is test is false for null, so it
					// goes to Default if one is chained. Since the first match wins, a derived
					// type must be listed before its base type.
					if (!this._handled && this._value is TTarget)
					{
						action((TTarget)this._value);
						this._handled = true;
					}
					return this;
				}

				public void Default(Action<TSource> action)
				{
					// Without a Default call, an unmatched value is silently ignored.
					if (!this._handled)
					{
						action(this._value);
					}
				}
			}

			public static Switch<TSource> On<TSource>(TSource value)
			{
				return new Switch<TSource>(value);
			}
		}
	}
}
