// Part of the stand-in for the maker's transmission program LxElster.exe (see Program.cs): a queued case as
// the transmission hands it to the dialog, its period, and the result of an accepted case.
using System;
using System.Globalization;
using Lannetra.Components.Elster.TransmissionInterfaces;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace LxElster
{
	public class TransmissionInfo : ITransmissionInfo
	{
		public Guid Guid { get; set; }
		public ApplicationId AppId { get; set; }
		public SendCaseType Type { get; set; }
		public string Company { get; set; }
		public ITaxablePeriodDetails TaxablePeriodDetails { get; set; }
		public bool IsTestTransmission { get; set; }
		public bool IsOnlyValidationNoTransmission { get; set; }
		public bool IsElstamMonthlyRetrieval { get; set; }
		public string TransferTicket { get; set; }
		public DateTime DateSupplied { get; set; }
		public Action<ITransmissionResult> ResultCallback { get; set; }
		public Action<TransmissionStep> ProgressCallback { get; set; }
	}

	/// <summary>
	/// Year and period code of a case as ELSTER numbers them: 1-12 months, 41-44 quarters, else the year.
	/// </summary>
	public class TaxablePeriod : ITaxablePeriodDetails
	{
		private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");
		private readonly int _year;
		private readonly int _code;

		public TaxablePeriod(int year, int code)
		{
			_year = year;
			_code = code;
		}

		public override string ToString()
		{
			if (_code >= 1 && _code <= 12)
				return German.DateTimeFormat.GetMonthName(_code) + " " + _year;
			if (_code >= 41 && _code <= 44)
				return new[] { "I", "II", "III", "IV" }[_code - 41] + ". Quartal " + _year;
			return _year.ToString(CultureInfo.InvariantCulture);
		}

		public string ToString(TaxablePeriodType type)
		{
			return type == TaxablePeriodType.Monat && _code >= 1 && _code <= 12
				? string.Format(CultureInfo.InvariantCulture, "{0:00}/{1}", _code, _year)
				: _year.ToString(CultureInfo.InvariantCulture);
		}
	}

	public class TransmissionSuccess : ITransmissionResult
	{
		public string ElsterInfo { get; set; }
		public bool WasSuccessful => true;
	}
}
