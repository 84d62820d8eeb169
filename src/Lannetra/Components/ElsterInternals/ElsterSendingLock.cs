using System.Diagnostics;
using System.Globalization;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.ElsterInternals
{
	/// <summary>
	/// Whether a tax case of a year may be sent with this version of the product.
	/// </summary>
	public static class ElsterSendingLock
	{
		public enum LockResult
		{
			NoLock,
			NeedCurrentVersion,
			NeedHigherVersion,
			RejectDueToZmYear2020,
			RejectSendingLockActive,
			SendingNotAllowed,
			NewSendingForbidden,
			NewRepetitionForbidden,
			NewOrdinarySendingAfterRegulationsForbidden
		}

		/// <summary>
		/// ZM for years before 2020 is refused (the report changed in 2020); a year after the period that
		/// this version of the product serves needs a higher version. errorMessage gets the reason.
		/// </summary>
		public static LockResult CheckLock(string appId, int year, ElsterTaxType taxType, ref string errorMessage)
		{
			if (taxType == ElsterTaxType.Zm && year < 2020)
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture, "Zusammenfassende Meldungen für das Jahr {0} können nicht mehr gesendet werden.", year);
				return LockResult.RejectDueToZmYear2020;
			}

			int period = AppVersionMapper.GetMatchingPeriod(appId, Process.GetCurrentProcess().MainModule.FileVersionInfo.FileMajorPart);
			if (period > 0 && year > period)
			{
				errorMessage = string.Format(CultureInfo.CurrentCulture, "Für Meldungen des Jahres {0} benötigen Sie eine höhere Programmversion.", year);
				return LockResult.NeedHigherVersion;
			}

			return LockResult.NoLock;
		}
	}
}
