/*
 * Serves as the COM-visible entry for external applications: sending and validating tax cases,
 * converting tax numbers, reading ERiC versions, and checking IBAN, BIC, tax id and tax office
 * numbers. Every member returns void and hands its results back through out parameters. Tax type
 * and assessment period cross the boundary as plain ints.
 */
using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.ElsterSchema
{
	/// <summary>
	/// The COM entry for external applications: send and validate a tax case, ERiC's checks and versions.
	/// </summary>
	[ComVisible(true)]
	public interface IElsterComFactory
	{
		void Send(IElsterMetadata metadata, string xmlData, int taxtype, int assessmentperiod, IntPtr parentWindow, out string guidOut, out int errCode, out string errText);
		void Validate(IElsterMetadata metadata, string xmlData, int taxtype, int assessmentperiod, IntPtr parentWindow, out int errCode, out string errText);
		void GetTaxNumberInNotificationOfTheFederalState(string federalTaxNumber, out string taxNumber);
		void GetEricVersion(out string version);
		void GetEricLongVersion(out string version);
		void GetEricFileVersion(out string version);
		void IsIbanValid(string iban, out bool valid);
		void IsBicValid(string bic, out bool valid);
		void IsTaxIdValid(string taxId, out bool valid);
		void IsFederalTaxNumberValid(string federalTaxNumber, out bool valid);
		void IsFederalTaxOfficeNumberValid(string federalTaxOfficeNumber, out bool valid);
	}
}
