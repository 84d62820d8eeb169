using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// Defines the type of print to execute
	/// </summary>
	[Guid("A9028F9E-D1A9-4563-A7E3-2FEB434C0E47")]
	[ComVisible(true)]
	[CLSCompliant(true)]
	public enum PrintActionType
	{
		/// <summary>
		/// Prints the default, type of report
		/// </summary>
		Default,

		/// <summary>
		/// Prints a preview of the document
		/// </summary>
		Preview,

		/// <summary>
		/// Prints the transmission protocol
		/// </summary>
		Protocol,

		/// <summary>
		/// Prints an effective detailed report of the contents of the tax data
		/// </summary>
		Details
	}

	/// <summary>
	/// Members are numbered from zero in declaration order, and COM callers pass those numbers, so
	/// a new value belongs at the end; inserting or reordering shifts every later value.
	/// </summary>
	[ComVisible(true)]
	[Guid("AA8891E3-429D-4845-93CC-AF8FBDE7A5AD")]
	public enum TaxType
	{
		Default,

		UstVa,

		LstA,

		LstB,

		UstDv,

		EstE,

		Zm,

		Ebilanz,

		EueR,

		ElstamAn,

		ElstamAb,
		
		ElstamUm,
		
		ElstamAenListAbh,
		
		UstE
	}

	/// <summary>
	/// The numeric values are shared with COM clients, so new identifiers are appended rather than
	/// inserted.
	/// </summary>
	[ComVisible(true)]
	[Guid("E5890A2E-450D-4C84-9372-8C53B2284731")]
	public enum ParamIdentifier
	{
		/// <summary>
		/// The open-key within Elster's registry settings for this data server.
		/// </summary>
		AppID,

		/// <summary>
		/// Specifies the full-path to the tax data resources.
		/// </summary>
		DataPath
	}

	/// <summary>
	/// COM callers store and pass these as integers from zero in declaration order, so reordering
	/// changes what a persisted status means.
	/// </summary>
	[Guid("2BB342D2-0C67-45f1-8FB8-96339E12ABE9")]
	[ComVisible(true)]
	public enum StatusIDs
	{
		Default,

		Ready,

		Delayed,

		Accepted,

		Rejected,

		Protocol,

		PartiallyAccepted,

		/// <summary>
		/// Hidden from COM type information but still numbered; ManuallyRejected keeps the value
		/// that follows it either way.
		/// </summary>
		[ComVisible(false)]
		ManuallyAccepted,
		
		ManuallyRejected
	}

	/// <summary>
	/// Values from zero in declaration order are visible to COM clients, so new options belong at
	/// the end.
	/// </summary>
	[Guid("DE357A6A-03A1-4833-9193-2D06D0E4630A")]
	[ComVisible(true)]
	public enum ScaleOption
	{
		NoOption,

		Single,

		Config
	}

	/// <summary>
	/// The interface is IUnknown-based, so COM clients bind through the vtable in declaration
	/// order; members are appended at the end, never inserted or reordered, and the DispIds stay
	/// unique.
	/// </summary>
	[Guid("94888FA1-2AAE-4B07-BA1B-501764EEC9CB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IElsterDataServer : IDisposable
	{
		/// <summary>
		///   Initializes this data server by setting its application-name which, in turn, is required
		///   to initialize the settings. This method should be called immediately before calling SetSettings.
		/// </summary>
		[DispId(1)]
		void Initialize();
		
		/// <summary>
		///   Reads (GET) or writes (SET or DELETE) into the underlying data storage.
		///   Whether this must preceed any action involving access to the underlying database.
		/// </summary>
		[DispId(2)]
		void SetData(
			DataProviderActionType action,
			string guidListIn,
			out string guidListOut,
			string tagList,
			string xmlData,
			out ErrorCode errCode,
			out string errorText);
		
		/// <summary>
		///   Sets a status for a list of GUIDs corresponding to concrete TaxCases.
		/// </summary>
		[DispId(3)]
		void SetStatus(
			string guidList,
			StatusIDs status,
			string deliveredDateTime,
			out ErrorCode errCode,
			out string errorText);
		
		/// <summary>
		///   Sets the transmission-result entry associated with a specific tax-case and transmission.
		///   There exist currently, up to two cases of one tax-case: Transmission, TransmissionUnknown.
		/// </summary>
		[DispId(4)]
		void SetResultEntry(
			string guidList,
			string resultEntry,
			string creator,
			string logType,
			out ErrorCode errCode,
			out string errorText);
		
		/// <summary>
		///   Copies the tax data node 'steuerfalldaten/deklarant' into the tax data node 'steuerfalldaten/steuerfall'.
		/// </summary>
		/// <param name = "guidList">
		///   Guid list of the target tax cases
		/// </param>
		[DispId(5)]
		void CopyDataDelivererToTaxCase(string guidList);
		
		/// <summary>
		///   Sets a single taxdata field within a given tax case
		/// </summary>
		[DispId(6)]
		void SetSingleTaxDataField(
			string guidList,
			string fieldName,
			string value,
			out ErrorCode errCode,
			out string errorText);

		/// <summary> Ersetzt GetTaxDataListOfSendCases
		///   Sets a list of send cases given a GUID list
		/// </summary>
		/// <param name = "guidList">
		///   List of GUIDs that shall be glued into the send-case list and transmitted.
		///   This list will overwrite the former contents of the send-case list.
		/// </param>
		[DispId(7)]
		void SetListOfSendCases(string guidList);
		
		/// <summary>
		///   Provides a general access to the underlying data.
		/// </summary>
		[DispId(8)]
		void GetData(
			DataProviderActionType action,
			string guidListIn,
			out string guidListOut,
			string tagList,
			out string xmlData);

		/// <summary> Ersetzt GetTaxDataFieldListBufferOrEmpty</summary>
		[DispId(9)]
		IList<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataFieldList();
		
		/// <summary>
		///   Gets a specific tax-case. If the guid is empty ("") this method queries after all TaxCases.
		/// </summary>
		[DispId(10)]
		void GetTaxCase(
			TaxType taxType,
			int year,
			int code,
			string fedTaxNr,
			string taxIdentNr,
			out string xmlData,
			out string xmlProtocol);
		
		/// <summary>
		///   Retrieves the unique identifier (guid) for a specific tax-case using its individual business-identifiers
		///   only. Or in other words, fedTaxNr, taxYear, taxIdentNr are to be pass but the two other taxType, taxId
		///   are not. These situations provides not the unique constraint of a single tax-case.
		/// </summary>
		[DispId(11)]
		void GetTaxCaseGuidFromDistinctIdentifiers(
			TaxType taxType,
			int year,
			int code,
			string fedTaxNr,
			string taxIdentNr,
			out string guidOut);

		/// <summary>
		///   Gets the status flag for a particular tax-case given its global-id
		/// </summary>
		[DispId(12)]
		void GetStatus(string guid, out StatusIDs status, out string statusText);

		/// <summary>
		///   Gets the status, the tax-type and the guid of the tax-case given a transfer-ticket
		/// </summary>
		[DispId(13)]
		void GetStatusTaxTypeGuidFromTransferTicket(
			string transferTicket,
			out StatusIDs status,
			out string statusText,
			out TaxType taxType,
			out string taxTypeText,
			out string guid);
		
		/// <summary>
		///   Retrieves the transmission-result entry associated with a specific tax-case and transmission.
		///   There exist currently, up to two cases of one tax-case: Transmission, TransmissionUnknown.
		/// </summary>
		[DispId(14)]
		void GetResultEntry(string guid, string creator, string logType, out string value);
		
		/// <summary>
		///   Retrieves tax-case meta data. For this purpose, the most prominent tax-elements are returned explicitly:
		///   Name, Year, Code, FedTaxNr, IdNr, State, Type.
		/// </summary>
		[DispId(15)]
		void GetTaxType(string guid, out TaxType taxType, out string value);

		/// <summary>
		///   Retrieves tax-case meta data. For this purpose, the most prominent tax-elements are returned explicitly:
		///   Name, Year, Code, FedTaxNr, IdNr, State, Type.
		/// </summary>
		[DispId(16)]
		void GetTaxTypeFromTaxDataNode(XmlNode taxData, out TaxType taxType, out string value);

		/// <summary> Ersetzt GetBaseAttributesFromTaxData</summary>
		[DispId(17)]
		void GetTaxCaseIdentifierFieldsOfTaxData(XmlNode node, out string firma1, out string taxType, out string taxNr, out string taxId, out int year, out int code, out bool isTest, out bool isRepetition, out bool isCorrection);

		/// <summary>
		///   Retrieves version of this data server.
		/// </summary>
		/// <param name = "version">
		///   The version of this data server.
		/// </param>
		[DispId(18)]
		void GetVersion(out string version);

		/// <summary>
		///   Retrieves the version of a tax-case given its global-id.
		/// </summary>
		[DispId(19)]
		void GetTaxCaseVersion(string guid, out string version);

		/// <summary>
		///   Retrieves a list of all co-existing (different) tax-cases, e.g. UstVa and LstA or LstA and LstA,
		///   only with their global-id-field.
		/// </summary>
		[DispId(20)]
		void GetGuidList(out string guidListOut);

		/// <summary>
		///   Retrieves the all tax-cases within a certain status (like accepted, rejected, protocol, etc.)
		///   for all tax-type.
		/// </summary>
		/// <param name = "status">
		///   The status where to search for.
		/// </param>
		/// <param name = "guidListOut">
		///   The list of guids as a inner xml string of 'guid-node'.
		/// </param>
		/// <param name = "nrOfItems">
		///   The amount of items within the output list of guids.
		/// </param>
		[DispId(21)]
		void GetGuidListWithStatus(StatusIDs status, out string guidListOut, out int nrOfItems);

		/// <summary>
		///   Retrieves the tax-cases with a given tax-type of all available companies.
		///   This method ignores status information.
		/// </summary>
		/// <param name = "taxType">
		///   The tax-type filter.
		/// </param>
		/// <param name = "guidListOut">
		///   The list of the tax-cases global ids.
		/// </param>
		/// <param name = "nrOfItems">
		///   The amount of the tax-cases within the output list.
		/// </param>
		[DispId(22)]
		void GetGuidListWithTaxType(TaxType taxType, string companyId, out string guidListOut, out int nrOfItems);

		/// <summary>
		///   Retrieves the tax-cases of a given tax-type and its status of all available companies.
		/// </summary>
		/// <param name = "status">
		///   The status filter.
		/// </param>
		/// <param name = "taxType">
		///   The tax-type filter.
		/// </param>
		/// <param name = "guidListOut">
		///   The list of the tax-cases global ids.
		/// </param>
		/// <param name = "nrOfItems">
		///   The amount of the tax-cases within the output list.
		/// </param>
		[DispId(23)]
		void GetGuidListWithStatusAndTaxType(StatusIDs status, TaxType taxType, string companyId, out string guidListOut, out int nrOfItems);

		/// <summary>
		///   Retrieves a single tax-data field given its global-id.
		/// </summary>
		/// <param name = "guid">
		///   The global-id of the tax-case.
		/// </param>
		/// <param name = "fieldName">
		///   The given field-name (should be unique!).
		/// </param>
		/// <param name = "value">
		///   The value of the tax-data field.
		/// </param>
		[DispId(24)]
		void GetField(string guid, string fieldName, out string value);

		/// <summary>
		///   Retrieves the guid-list for the requested payroll (or so-called certificate by date.
		/// </summary>
		/// <param name = "payrollDate">
		///   The date when the payroll/certificate is valid.
		/// </param>
		/// <param name = "ids">
		///   The xml-node-list with guid-nodes of the certificates.
		/// </param>
		/// <param name = "count">
		///   The amount of the certificates.
		/// </param>
		[DispId(25)]
		void GetTaxCaseIdsOfTaxCertificates(string companyId, DateTime payrollDate, out string ids, out int count);

		/// <summary>
		///   Sets some key-value pairs within the settings section of the underlying database.
		/// </summary>
		[DispId(26)]
		void SetParam(ParamIdentifier identifier, string value, out ErrorCode errCode, out string errorText);

		/// <summary>
		///   Retrieves some key-value pairs within the settings section of the underlying database.
		/// </summary>
		[DispId(27)]
		void GetParam(ParamIdentifier identifier, string value, out string result);

		/// <summary>
		///   Test access to the underlying database.
		/// </summary>
		[DispId(28)]
		void TestConnection();

		/// <summary>
		///   Guesses the federal tax number based on the classic tax number.
		/// </summary>
		[DispId(29)]
		void GetFederalTaxNr(string classicTaxNr, long bundesLandId, out string federalTaxNr);

		/// <summary>
		///   Gets the list of tax cases of a given company with given tax type and status
		/// </summary>
		[DispId(30)]
		void IsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, TaxType taxType, StatusIDs status, out string guidListOut, out int nrOfItems);
		/// <summary>
		/// Takes the same company, tax type, year and code filters as its neighbours but returns
		/// the matching cases as XML rather than a guid list.
		/// </summary>
		[DispId(31)]
		void GetTaxCasesOfGivenCompanyTaxTypeSinceDate(string companyGuid, TaxType taxType, int year, int code, out string xmlData);

		/// <summary>
		///   Removes all tax-data cases by setting all data-fields of all history-entries to NULL but the creator-fields.
		/// </summary>
		[DispId(32)]
		void RemoveSingleTaxDataCase(string guid, out ErrorCode errCode, out string errorText);
		/// <summary>
		/// resetOption selects whether the given scale option is applied or withdrawn; errCode and
		/// errorText report the outcome instead of an exception.
		/// </summary>
		[DispId(33)]
		void SetScaleOption(ScaleOption scaleOption, bool resetOption, out ErrorCode errCode, out string errorText);
		
		/// <summary>
		/// This and the two following lookups differ only in which certificate date they filter on;
		/// each returns the matching ids together with their count.
		/// </summary>
		[DispId(34)]
		void GetTaxCaseIdsOfTaxCertificatesByPayrollDate(
			string companyGuid, 
			TaxType taxType, 
			DateTime payrollDate, 
			out string ids, 
			out int count);

		[DispId(35)]
		void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementDate(
			string companyGuid, 
			TaxType taxType, 
			DateTime taxAssessementDate, 
			out string ids, 
			out int count);

		[DispId(36)]
		void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementEndDate(
			string companyGuid, 
			TaxType taxType, 
			DateTime taxAssessementEndDate, 
			out string ids, 
			out int count);

		/// <summary>
		/// Besides the company guids, it reports whether the check file exists and how many tax
		/// cases have no company.
		/// </summary>
		[DispId(37)]
		void GetAndCheckCompanyGuidListWithTaxType(
			TaxType taxType, 
			string fileElsterInfo, 
			string flagElsterInfo, 
			out bool existsCheckFile, 
			out string companyGuidListOut, 
			out int countOfTaxCaseOrphans);

		/// <summary>
		/// Int64 keeps the count exact even when it exceeds the Int32 range.
		/// </summary>
		[DispId(38)]
		void GetTaxDataCount(out Int64 countOfTaxData);

		/// <summary>
		/// Takes the tax data as an XML string rather than an XmlNode, so COM callers without
		/// System.Xml can use it, and returns fewer fields than the XmlNode variant.
		/// </summary>
		[DispId(39)]
		void GetTaxCaseIdentifierFieldsOfTaxDataString(string xmlDocStr, out string firma1, out string taxType, out string taxNr, out string taxId, out Int32 year, out Int32 code);

		/// <summary>
		/// Unlike Initialize, reports success as a return value.
		/// </summary>
		[DispId(40)]
		bool Initialize2();

		/// <summary>
		/// Takes the company as a typed Guid, while GetGuidListWithTaxType takes it as a string.
		/// </summary>
		[DispId(41)]
		void GetGuidListWithTaxTypeAndCompanyGuid(TaxType taxType, Guid companyGuid, out string guidListOut, out int nrOfItems);

		/// <summary>
		/// Overload with a distinct DispId; COM cannot resolve overloads, so each keeps its own
		/// DispId.
		/// </summary>
		[DispId(42)]
		void ChangeScaleOption(string scaleOption, out ErrorCode errCode, out string errText);

		/// <summary>
		/// set chooses whether the named option is switched on or off.
		/// </summary>
		[DispId(43)]
		void ChangeScaleOption(string scaleOption, bool set, out ErrorCode errCode, out string errText);

		[DispId(44)]
		Guid GetLatestSendedTaxCase(TaxType taxType, Guid companyGuid);

		/// <summary>
		/// A property occupies one DispId for both its getter and setter.
		/// </summary>
		[DispId(45)]
		bool HideProgressBar { get; set; }

		/// <summary>
		/// Overload of GetData with its own DispId, and the only one that takes a namespace
		/// version.
		/// </summary>
		[DispId(46)]
		void GetData(DataProviderActionType action,
			string guidListIn,
			out string guidListOut,
			string tagList,
			out string xmlDataOut,
			ElsterNamespaceVersion namespaceVersion);

		/// <summary>
		/// certificateProperties is compared against the certificate used for the given
		/// transmission.
		/// </summary>
		[DispId(47)]
		bool CurrentCertificateMatchesTheTransmittingOne(string certificateProperties, string transmissionGuid);

		///<summary>Ersetzt: ProminentTaxDataFieldsQueryOutboxEntries</summary>
		[DispId(48)]
		IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataOutboxFieldList();

		///<summary>Ersetzt: ProminentTaxDataFieldsQueryHistoryEntries</summary>
		[DispId(49)]
		IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldList();

		///<summary>
		///   Retrives the n-years ago tax case.
		///</summary>
		[DispId(50)]
		int GetTaxDataCountOneYearAgo();

		///<summary>
		///   Removes all tax cases of a following year, e.g. 2009 & more. 
		///   
		///   Only TaxCases whose current Status="Accepted" will be deleted. 
		///   This executes a DELETE SQL Statement with Wildcards.
		///</summary>
		[DispId(51)]
		void RemoveTaxDataCases(int startFromYear, TaxType taxType);

		/// <summary>
		///   Clean-up the tax cases that were not sent within 30 days.
		///   TaxCases whose transmission attempt has been failed with the error code passed, will be deleted.
		/// </summary>
		[DispId(52)]
		void CleanOldTaxCases(string appId);

		///<summary>Ersetzt: ProminentTaxDataFieldsQueryHistoryEntriesTimeSpan</summary>
		[DispId(53)]
		IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForTimeSpan(DateTime startTime, DateTime endTime);

		///<summary>Ersetzt: ProminentTaxDataFieldsQueryHistoyEntriesYearSpan</summary>
		[DispId(54)]
		IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForYearSpan(
			int startYear, int endYear);

		/// <summary>
		/// Takes the company as a typed Guid, like GetGuidListWithTaxTypeAndCompanyGuid.
		/// </summary>
		[DispId(55)]
		void GetGuidListWithStatusAndCompanyGuid(StatusIDs status, Guid companyGuid, out string guidListOut, out int nrOfItems);

		/// <summary>
		/// companyGuid is a string here, unlike the typed Guid variants.
		/// </summary>
		[DispId(56)]
		void GetGuidListWithCompanyGuidAndTaxTypeAndYearAndCode(string companyGuid, TaxType taxType, int year, int code, out string guidListOut);

		///<summary>Returns a typed list containing only Certificate Entities</summary>	
		[DispId(57)]
		IList<CertificatesEntity> GetCertificateList();

		///<summary>Returns a typed list containing only General Entities</summary>	
		[DispId(58)]
		IList<GeneralEntity> GetGeneralList();

		///<summary>Returns a typed list containing only SendCase Entities</summary>	
		[DispId(59)]
		IList<SendCasesEntity> GetSendCasesList();

		///<summary>Returns a typed list containing only TaxData Entities</summary>	
		[DispId(60)]
		IList<TaxDataEntity> GetTaxDataList();

		/// <summary>
		/// These two have no DispId; as an IUnknown interface they are still reached through their
		/// vtable position, which is why they stay last.
		/// </summary>
		string GetErrorTitle();
		string GetErrorDetails();
	}

	/// <summary>
	/// .NET-only counterpart without COM attributes, so it can use typed Guid keys and objects.
	/// </summary>
	public interface IElsterDataServerNet : IDisposable
	{
		/// <summary>
		/// Must come before any other call; the callback receives exceptions raised by the server.
		/// </summary>
		void Initialize(IProductInfo productInfo, HandleExceptionHandler callback);
		/// <summary>
		/// addToSendList also enqueues the new case, so a separate AddToSendCase call is not
		/// needed.
		/// </summary>
		Guid CreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList);

		void AddToSendCase(Guid uid);
		void ClearSendcaseList();

		StatusIDs GetStatus(Guid uid);
		string GetPdf(Guid uid);
		ElsterTaxType GetTaxType(Guid uid);

		object GetTaxData(Guid uid);
	}
}
