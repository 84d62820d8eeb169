/*
 * Maps one updatable tax case row of 93 columns: strings, nullable long, DateTime and bool values,
 * and byte arrays. Fields declares one static descriptor per column and collects all 93 in _all,
 * and Relations declares none. IData is the row contract, with a getter and a setter for each
 * column plus the handle and modified-flag interfaces. An instance keeps one IData in _data,
 * handed in through IEntityDataHandler.Data, and every public property, Handle included, forwards
 * directly to it, so Data must be set before any of them is used.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// A tax case of the old ELSTER database (table ElsterAnmeldung of Elster.sdb).
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class TaxDataEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			/// <summary>
			/// Each descriptor pairs TaxDataEntity with a name string that equals the IData member
			/// and the accessor property of the same name, from Guid down to ReserveBlob3. A rename
			/// therefore has to change the string, the IData member and the accessor together to
			/// keep the three names equal.
			/// </summary>
			private static IFieldInfo _guid = new FieldInfo(typeof(TaxDataEntity), "Guid");
			private static IFieldInfo _version = new FieldInfo(typeof(TaxDataEntity), "Version");
			private static IFieldInfo _creator = new FieldInfo(typeof(TaxDataEntity), "Creator");
			private static IFieldInfo _nameSpace1 = new FieldInfo(typeof(TaxDataEntity), "NameSpace1");
			private static IFieldInfo _pgmName = new FieldInfo(typeof(TaxDataEntity), "PgmName");
			private static IFieldInfo _pgmId = new FieldInfo(typeof(TaxDataEntity), "PgmId");
			private static IFieldInfo _appTitle = new FieldInfo(typeof(TaxDataEntity), "AppTitle");
			private static IFieldInfo _regPath = new FieldInfo(typeof(TaxDataEntity), "RegPath");
			private static IFieldInfo _testmerker = new FieldInfo(typeof(TaxDataEntity), "Testmerker");
			private static IFieldInfo _preview = new FieldInfo(typeof(TaxDataEntity), "Preview");
			/// <summary>
			/// TransferTicket has the same name as the TRANSFERTICKET parameter of
			/// StatusTaxTypeGuidQueryEntityWithTransferTicket, just as TaxType, Year, Code and
			/// FedTaxNr further down match the parameter names of TaxDataDuplexQueryEntity.
			/// </summary>
			private static IFieldInfo _transferTicket = new FieldInfo(typeof(TaxDataEntity), "TransferTicket");
			private static IFieldInfo _nutzdatenTicket = new FieldInfo(typeof(TaxDataEntity), "NutzdatenTicket");
			private static IFieldInfo _eStTeleNummer = new FieldInfo(typeof(TaxDataEntity), "EStTeleNummer");
			private static IFieldInfo _firmaId = new FieldInfo(typeof(TaxDataEntity), "FirmaId");
			private static IFieldInfo _firma1 = new FieldInfo(typeof(TaxDataEntity), "Firma1");
			private static IFieldInfo _firma2 = new FieldInfo(typeof(TaxDataEntity), "Firma2");
			private static IFieldInfo _strasse = new FieldInfo(typeof(TaxDataEntity), "Strasse");
			private static IFieldInfo _plz = new FieldInfo(typeof(TaxDataEntity), "Plz");
			private static IFieldInfo _ort = new FieldInfo(typeof(TaxDataEntity), "Ort");
			private static IFieldInfo _tel = new FieldInfo(typeof(TaxDataEntity), "Tel");
			private static IFieldInfo _email = new FieldInfo(typeof(TaxDataEntity), "Email");
			private static IFieldInfo _web = new FieldInfo(typeof(TaxDataEntity), "Web");
			private static IFieldInfo _faName = new FieldInfo(typeof(TaxDataEntity), "FaName");
			private static IFieldInfo _faStrasse = new FieldInfo(typeof(TaxDataEntity), "FaStrasse");
			private static IFieldInfo _faPlz = new FieldInfo(typeof(TaxDataEntity), "FaPlz");
			private static IFieldInfo _faOrt = new FieldInfo(typeof(TaxDataEntity), "FaOrt");
			private static IFieldInfo _faTel = new FieldInfo(typeof(TaxDataEntity), "FaTel");
			private static IFieldInfo _faEmail = new FieldInfo(typeof(TaxDataEntity), "FaEmail");
			private static IFieldInfo _faWeb = new FieldInfo(typeof(TaxDataEntity), "FaWeb");
			private static IFieldInfo _steuerNr = new FieldInfo(typeof(TaxDataEntity), "SteuerNr");
			private static IFieldInfo _steuerId = new FieldInfo(typeof(TaxDataEntity), "SteuerId");
			private static IFieldInfo _bundesLand = new FieldInfo(typeof(TaxDataEntity), "BundesLand");
			/// <summary>
			/// These three date descriptors belong to DateTime? values in IData, as DateSupplied
			/// and DateDelivered further down do.
			/// </summary>
			private static IFieldInfo _datWVonJahr = new FieldInfo(typeof(TaxDataEntity), "DatWVonJahr");
			private static IFieldInfo _datWBisJahr = new FieldInfo(typeof(TaxDataEntity), "DatWBisJahr");
			private static IFieldInfo _datEndElsSend = new FieldInfo(typeof(TaxDataEntity), "DatEndElsSend");
			private static IFieldInfo _vonMonat = new FieldInfo(typeof(TaxDataEntity), "VonMonat");
			private static IFieldInfo _bisMonat = new FieldInfo(typeof(TaxDataEntity), "BisMonat");
			private static IFieldInfo _isKorrektur = new FieldInfo(typeof(TaxDataEntity), "IsKorrektur");
			private static IFieldInfo _isKennz39ToSend = new FieldInfo(typeof(TaxDataEntity), "IsKennz39ToSend");
			private static IFieldInfo _datLiefTransfHead = new FieldInfo(typeof(TaxDataEntity), "DatLiefTransfHead");
			private static IFieldInfo _datLiefNuDaHead = new FieldInfo(typeof(TaxDataEntity), "DatLiefNuDaHead");
			private static IFieldInfo _datLiefName = new FieldInfo(typeof(TaxDataEntity), "DatLiefName");
			private static IFieldInfo _datLiefStrasse = new FieldInfo(typeof(TaxDataEntity), "DatLiefStrasse");
			private static IFieldInfo _datLiefPlz = new FieldInfo(typeof(TaxDataEntity), "DatLiefPlz");
			private static IFieldInfo _datLiefOrt = new FieldInfo(typeof(TaxDataEntity), "DatLiefOrt");
			private static IFieldInfo _datLiefTel = new FieldInfo(typeof(TaxDataEntity), "DatLiefTel");
			private static IFieldInfo _datLiefEmail = new FieldInfo(typeof(TaxDataEntity), "DatLiefEmail");
			private static IFieldInfo _datLiefWeb = new FieldInfo(typeof(TaxDataEntity), "DatLiefWeb");
			private static IFieldInfo _datSendName = new FieldInfo(typeof(TaxDataEntity), "DatSendName");
			private static IFieldInfo _datSendStrasse = new FieldInfo(typeof(TaxDataEntity), "DatSendStrasse");
			private static IFieldInfo _datSendPlz = new FieldInfo(typeof(TaxDataEntity), "DatSendPlz");
			private static IFieldInfo _datSendOrt = new FieldInfo(typeof(TaxDataEntity), "DatSendOrt");
			private static IFieldInfo _datSendTel = new FieldInfo(typeof(TaxDataEntity), "DatSendTel");
			private static IFieldInfo _datSendEmail = new FieldInfo(typeof(TaxDataEntity), "DatSendEmail");
			private static IFieldInfo _datSendWeb = new FieldInfo(typeof(TaxDataEntity), "DatSendWeb");
			private static IFieldInfo _zeitraum = new FieldInfo(typeof(TaxDataEntity), "Zeitraum");
			private static IFieldInfo _ident = new FieldInfo(typeof(TaxDataEntity), "Ident");
			/// <summary>
			/// Status, DateSupplied, DateDelivered and UserIdAuthor are also column names of
			/// ProminentTaxDataFieldsQueryEntity; there the two dates are plain DateTime, while
			/// here they are DateTime?.
			/// </summary>
			private static IFieldInfo _status = new FieldInfo(typeof(TaxDataEntity), "Status");
			private static IFieldInfo _sendAfterGuid = new FieldInfo(typeof(TaxDataEntity), "SendAfterGuid");
			private static IFieldInfo _dateSupplied = new FieldInfo(typeof(TaxDataEntity), "DateSupplied");
			private static IFieldInfo _dateDelivered = new FieldInfo(typeof(TaxDataEntity), "DateDelivered");
			private static IFieldInfo _userIdAuthor = new FieldInfo(typeof(TaxDataEntity), "UserIdAuthor");
			private static IFieldInfo _userIdSender = new FieldInfo(typeof(TaxDataEntity), "UserIdSender");
			private static IFieldInfo _printform = new FieldInfo(typeof(TaxDataEntity), "Printform");
			private static IFieldInfo _isProducerTest = new FieldInfo(typeof(TaxDataEntity), "IsProducerTest");
			private static IFieldInfo _isTest = new FieldInfo(typeof(TaxDataEntity), "IsTest");
			private static IFieldInfo _isRepetition = new FieldInfo(typeof(TaxDataEntity), "IsRepetition");
			private static IFieldInfo _isCorrection = new FieldInfo(typeof(TaxDataEntity), "IsCorrection");
			private static IFieldInfo _isToAssignAsSended = new FieldInfo(typeof(TaxDataEntity), "IsToAssignAsSended");
			private static IFieldInfo _isTransferRefund = new FieldInfo(typeof(TaxDataEntity), "IsTransferRefund");
			private static IFieldInfo _isRecallDebtOrder = new FieldInfo(typeof(TaxDataEntity), "IsRecallDebtOrder");
			private static IFieldInfo _taxType = new FieldInfo(typeof(TaxDataEntity), "TaxType");
			private static IFieldInfo _year = new FieldInfo(typeof(TaxDataEntity), "Year");
			private static IFieldInfo _code = new FieldInfo(typeof(TaxDataEntity), "Code");
			private static IFieldInfo _fedTaxNr = new FieldInfo(typeof(TaxDataEntity), "FedTaxNr");
			private static IFieldInfo _taxIdentNr = new FieldInfo(typeof(TaxDataEntity), "TaxIdentNr");
			/// <summary>
			/// Data, Result, Protocol, Employees and PdfProtocol are byte[] columns, and
			/// ReserveBlob1 to ReserveBlob3 follow at the end. This static _data is a column
			/// descriptor and is unrelated to the instance field _data of the entity, which holds
			/// the row.
			/// </summary>
			private static IFieldInfo _data = new FieldInfo(typeof(TaxDataEntity), "Data");
			private static IFieldInfo _result = new FieldInfo(typeof(TaxDataEntity), "Result");
			private static IFieldInfo _protocol = new FieldInfo(typeof(TaxDataEntity), "Protocol");
			private static IFieldInfo _employees = new FieldInfo(typeof(TaxDataEntity), "Employees");
			private static IFieldInfo _pdfProtocol = new FieldInfo(typeof(TaxDataEntity), "PdfProtocol");
			/// <summary>
			/// The reserve columns come in four groups of three: text as string, flag as bool?, int
			/// as long? and blob as byte[].
			/// </summary>
			private static IFieldInfo _reserveText1 = new FieldInfo(typeof(TaxDataEntity), "ReserveText1");
			private static IFieldInfo _reserveText2 = new FieldInfo(typeof(TaxDataEntity), "ReserveText2");
			private static IFieldInfo _reserveText3 = new FieldInfo(typeof(TaxDataEntity), "ReserveText3");
			private static IFieldInfo _reserveFlag1 = new FieldInfo(typeof(TaxDataEntity), "ReserveFlag1");
			private static IFieldInfo _reserveFlag2 = new FieldInfo(typeof(TaxDataEntity), "ReserveFlag2");
			private static IFieldInfo _reserveFlag3 = new FieldInfo(typeof(TaxDataEntity), "ReserveFlag3");
			private static IFieldInfo _reserveInt1 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt1");
			private static IFieldInfo _reserveInt2 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt2");
			private static IFieldInfo _reserveInt3 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt3");
			private static IFieldInfo _reserveBlob1 = new FieldInfo(typeof(TaxDataEntity), "ReserveBlob1");
			private static IFieldInfo _reserveBlob2 = new FieldInfo(typeof(TaxDataEntity), "ReserveBlob2");
			private static IFieldInfo _reserveBlob3 = new FieldInfo(typeof(TaxDataEntity), "ReserveBlob3");
			/// <summary>
			/// Must stay below the 93 fields it lists, because static field initializers run in
			/// textual order; moved above them, every entry would be null. The list follows the
			/// declaration order from _guid to _reserveBlob3, so a new column has to be added here
			/// as well as declared, or All will not contain it.
			/// </summary>
			private static IFieldInfo[] _all = new[] {_guid, _version, _creator, _nameSpace1, _pgmName, _pgmId, _appTitle, _regPath, _testmerker, _preview, _transferTicket, _nutzdatenTicket, _eStTeleNummer, _firmaId, _firma1, _firma2, _strasse, _plz, _ort, _tel, _email, _web, _faName, _faStrasse, _faPlz, _faOrt, _faTel, _faEmail, _faWeb, _steuerNr, _steuerId, _bundesLand, _datWVonJahr, _datWBisJahr, _datEndElsSend, _vonMonat, _bisMonat, _isKorrektur, _isKennz39ToSend, _datLiefTransfHead, _datLiefNuDaHead, _datLiefName, _datLiefStrasse, _datLiefPlz, _datLiefOrt, _datLiefTel, _datLiefEmail, _datLiefWeb, _datSendName, _datSendStrasse, _datSendPlz, _datSendOrt, _datSendTel, _datSendEmail, _datSendWeb, _zeitraum, _ident, _status, _sendAfterGuid, _dateSupplied, _dateDelivered, _userIdAuthor, _userIdSender, _printform, _isProducerTest, _isTest, _isRepetition, _isCorrection, _isToAssignAsSended, _isTransferRefund, _isRecallDebtOrder, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _data, _result, _protocol, _employees, _pdfProtocol, _reserveText1, _reserveText2, _reserveText3, _reserveFlag1, _reserveFlag2, _reserveFlag3, _reserveInt1, _reserveInt2, _reserveInt3, _reserveBlob1, _reserveBlob2, _reserveBlob3};

			/// <summary>
			/// Each property returns its one static descriptor, so the same instance is reached
			/// through the property and through All.
			/// </summary>
			public static IFieldInfo Guid
			{
				get { return Fields._guid; }
			}

			public static IFieldInfo Version
			{
				get { return Fields._version; }
			}

			public static IFieldInfo Creator
			{
				get { return Fields._creator; }
			}

			public static IFieldInfo NameSpace1
			{
				get { return Fields._nameSpace1; }
			}

			public static IFieldInfo PgmName
			{
				get { return Fields._pgmName; }
			}

			public static IFieldInfo PgmId
			{
				get { return Fields._pgmId; }
			}

			public static IFieldInfo AppTitle
			{
				get { return Fields._appTitle; }
			}

			public static IFieldInfo RegPath
			{
				get { return Fields._regPath; }
			}

			public static IFieldInfo Testmerker
			{
				get { return Fields._testmerker; }
			}

			public static IFieldInfo Preview
			{
				get { return Fields._preview; }
			}

			public static IFieldInfo TransferTicket
			{
				get { return Fields._transferTicket; }
			}

			public static IFieldInfo NutzdatenTicket
			{
				get { return Fields._nutzdatenTicket; }
			}

			public static IFieldInfo EStTeleNummer
			{
				get { return Fields._eStTeleNummer; }
			}

			public static IFieldInfo FirmaId
			{
				get { return Fields._firmaId; }
			}

			public static IFieldInfo Firma1
			{
				get { return Fields._firma1; }
			}

			public static IFieldInfo Firma2
			{
				get { return Fields._firma2; }
			}

			public static IFieldInfo Strasse
			{
				get { return Fields._strasse; }
			}

			public static IFieldInfo Plz
			{
				get { return Fields._plz; }
			}

			public static IFieldInfo Ort
			{
				get { return Fields._ort; }
			}

			public static IFieldInfo Tel
			{
				get { return Fields._tel; }
			}

			public static IFieldInfo Email
			{
				get { return Fields._email; }
			}

			public static IFieldInfo Web
			{
				get { return Fields._web; }
			}

			public static IFieldInfo FaName
			{
				get { return Fields._faName; }
			}

			public static IFieldInfo FaStrasse
			{
				get { return Fields._faStrasse; }
			}

			public static IFieldInfo FaPlz
			{
				get { return Fields._faPlz; }
			}

			public static IFieldInfo FaOrt
			{
				get { return Fields._faOrt; }
			}

			public static IFieldInfo FaTel
			{
				get { return Fields._faTel; }
			}

			public static IFieldInfo FaEmail
			{
				get { return Fields._faEmail; }
			}

			public static IFieldInfo FaWeb
			{
				get { return Fields._faWeb; }
			}

			public static IFieldInfo SteuerNr
			{
				get { return Fields._steuerNr; }
			}

			public static IFieldInfo SteuerId
			{
				get { return Fields._steuerId; }
			}

			public static IFieldInfo BundesLand
			{
				get { return Fields._bundesLand; }
			}

			public static IFieldInfo DatWVonJahr
			{
				get { return Fields._datWVonJahr; }
			}

			public static IFieldInfo DatWBisJahr
			{
				get { return Fields._datWBisJahr; }
			}

			public static IFieldInfo DatEndElsSend
			{
				get { return Fields._datEndElsSend; }
			}

			public static IFieldInfo VonMonat
			{
				get { return Fields._vonMonat; }
			}

			public static IFieldInfo BisMonat
			{
				get { return Fields._bisMonat; }
			}

			public static IFieldInfo IsKorrektur
			{
				get { return Fields._isKorrektur; }
			}

			public static IFieldInfo IsKennz39ToSend
			{
				get { return Fields._isKennz39ToSend; }
			}

			public static IFieldInfo DatLiefTransfHead
			{
				get { return Fields._datLiefTransfHead; }
			}

			public static IFieldInfo DatLiefNuDaHead
			{
				get { return Fields._datLiefNuDaHead; }
			}

			public static IFieldInfo DatLiefName
			{
				get { return Fields._datLiefName; }
			}

			public static IFieldInfo DatLiefStrasse
			{
				get { return Fields._datLiefStrasse; }
			}

			public static IFieldInfo DatLiefPlz
			{
				get { return Fields._datLiefPlz; }
			}

			public static IFieldInfo DatLiefOrt
			{
				get { return Fields._datLiefOrt; }
			}

			public static IFieldInfo DatLiefTel
			{
				get { return Fields._datLiefTel; }
			}

			public static IFieldInfo DatLiefEmail
			{
				get { return Fields._datLiefEmail; }
			}

			public static IFieldInfo DatLiefWeb
			{
				get { return Fields._datLiefWeb; }
			}

			public static IFieldInfo DatSendName
			{
				get { return Fields._datSendName; }
			}

			public static IFieldInfo DatSendStrasse
			{
				get { return Fields._datSendStrasse; }
			}

			public static IFieldInfo DatSendPlz
			{
				get { return Fields._datSendPlz; }
			}

			public static IFieldInfo DatSendOrt
			{
				get { return Fields._datSendOrt; }
			}

			public static IFieldInfo DatSendTel
			{
				get { return Fields._datSendTel; }
			}

			public static IFieldInfo DatSendEmail
			{
				get { return Fields._datSendEmail; }
			}

			public static IFieldInfo DatSendWeb
			{
				get { return Fields._datSendWeb; }
			}

			public static IFieldInfo Zeitraum
			{
				get { return Fields._zeitraum; }
			}

			public static IFieldInfo Ident
			{
				get { return Fields._ident; }
			}

			public static IFieldInfo Status
			{
				get { return Fields._status; }
			}

			public static IFieldInfo SendAfterGuid
			{
				get { return Fields._sendAfterGuid; }
			}

			public static IFieldInfo DateSupplied
			{
				get { return Fields._dateSupplied; }
			}

			public static IFieldInfo DateDelivered
			{
				get { return Fields._dateDelivered; }
			}

			public static IFieldInfo UserIdAuthor
			{
				get { return Fields._userIdAuthor; }
			}

			public static IFieldInfo UserIdSender
			{
				get { return Fields._userIdSender; }
			}

			public static IFieldInfo Printform
			{
				get { return Fields._printform; }
			}

			public static IFieldInfo IsProducerTest
			{
				get { return Fields._isProducerTest; }
			}

			public static IFieldInfo IsTest
			{
				get { return Fields._isTest; }
			}

			public static IFieldInfo IsRepetition
			{
				get { return Fields._isRepetition; }
			}

			public static IFieldInfo IsCorrection
			{
				get { return Fields._isCorrection; }
			}

			public static IFieldInfo IsToAssignAsSended
			{
				get { return Fields._isToAssignAsSended; }
			}

			public static IFieldInfo IsTransferRefund
			{
				get { return Fields._isTransferRefund; }
			}

			public static IFieldInfo IsRecallDebtOrder
			{
				get { return Fields._isRecallDebtOrder; }
			}

			public static IFieldInfo TaxType
			{
				get { return Fields._taxType; }
			}

			public static IFieldInfo Year
			{
				get { return Fields._year; }
			}

			public static IFieldInfo Code
			{
				get { return Fields._code; }
			}

			public static IFieldInfo FedTaxNr
			{
				get { return Fields._fedTaxNr; }
			}

			public static IFieldInfo TaxIdentNr
			{
				get { return Fields._taxIdentNr; }
			}

			public static IFieldInfo Data
			{
				get { return Fields._data; }
			}

			public static IFieldInfo Result
			{
				get { return Fields._result; }
			}

			public static IFieldInfo Protocol
			{
				get { return Fields._protocol; }
			}

			public static IFieldInfo Employees
			{
				get { return Fields._employees; }
			}

			public static IFieldInfo PdfProtocol
			{
				get { return Fields._pdfProtocol; }
			}

			public static IFieldInfo ReserveText1
			{
				get { return Fields._reserveText1; }
			}

			public static IFieldInfo ReserveText2
			{
				get { return Fields._reserveText2; }
			}

			public static IFieldInfo ReserveText3
			{
				get { return Fields._reserveText3; }
			}

			public static IFieldInfo ReserveFlag1
			{
				get { return Fields._reserveFlag1; }
			}

			public static IFieldInfo ReserveFlag2
			{
				get { return Fields._reserveFlag2; }
			}

			public static IFieldInfo ReserveFlag3
			{
				get { return Fields._reserveFlag3; }
			}

			public static IFieldInfo ReserveInt1
			{
				get { return Fields._reserveInt1; }
			}

			public static IFieldInfo ReserveInt2
			{
				get { return Fields._reserveInt2; }
			}

			public static IFieldInfo ReserveInt3
			{
				get { return Fields._reserveInt3; }
			}

			public static IFieldInfo ReserveBlob1
			{
				get { return Fields._reserveBlob1; }
			}

			public static IFieldInfo ReserveBlob2
			{
				get { return Fields._reserveBlob2; }
			}

			public static IFieldInfo ReserveBlob3
			{
				get { return Fields._reserveBlob3; }
			}

			/// <summary>
			/// Returns the shared array typed as IEnumerable; iteration yields the 93 descriptors
			/// in declaration order.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get { return Fields._all; }
			}
		}
		#endregion

		#region Nested Class: Relations
		/// <summary>
		/// No relations are declared, so All is an empty array and never null.
		/// </summary>
		public sealed class Relations
		{
			private Relations()
			{
			}

			private static IRelationInfo[] _all = new IRelationInfo[]{};

			public static IEnumerable<IRelationInfo> All
			{
				get { return Relations._all; }
			}
		}
		#endregion

		#region Nested Class: IData
		/// <summary>
		/// Row contract with a getter and a setter for each column, in the same order as Fields.
		/// Because it extends IEntityHandleProvider, the cast in Handle always succeeds for a
		/// non-null row; it also extends IModifiedFlagProvider.
		/// </summary>
		public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
		{
			string Guid { get; set; }
			string Version { get; set; }
			string Creator { get; set; }
			string NameSpace1 { get; set; }
			string PgmName { get; set; }
			string PgmId { get; set; }
			string AppTitle { get; set; }
			string RegPath { get; set; }
			string Testmerker { get; set; }
			/// <summary>
			/// Preview is bool? here, while ProminentTaxDataFieldsQueryEntity exposes a plain bool,
			/// so a row can hold true, false or null for it.
			/// </summary>
			bool? Preview { get; set; }
			string TransferTicket { get; set; }
			string NutzdatenTicket { get; set; }
			string EStTeleNummer { get; set; }
			string FirmaId { get; set; }
			string Firma1 { get; set; }
			string Firma2 { get; set; }
			string Strasse { get; set; }
			string Plz { get; set; }
			string Ort { get; set; }
			string Tel { get; set; }
			string Email { get; set; }
			string Web { get; set; }
			string FaName { get; set; }
			string FaStrasse { get; set; }
			string FaPlz { get; set; }
			string FaOrt { get; set; }
			string FaTel { get; set; }
			string FaEmail { get; set; }
			string FaWeb { get; set; }
			string SteuerNr { get; set; }
			string SteuerId { get; set; }
			/// <summary>
			/// BundesLand, VonMonat and BisMonat are long?, so each may be absent; no range is
			/// enforced at this level.
			/// </summary>
			long? BundesLand { get; set; }
			/// <summary>
			/// A missing value reads as null, and calling .Value on it throws
			/// InvalidOperationException.
			/// </summary>
			System.DateTime? DatWVonJahr { get; set; }
			System.DateTime? DatWBisJahr { get; set; }
			System.DateTime? DatEndElsSend { get; set; }
			long? VonMonat { get; set; }
			long? BisMonat { get; set; }
			bool? IsKorrektur { get; set; }
			bool? IsKennz39ToSend { get; set; }
			string DatLiefTransfHead { get; set; }
			string DatLiefNuDaHead { get; set; }
			string DatLiefName { get; set; }
			string DatLiefStrasse { get; set; }
			string DatLiefPlz { get; set; }
			string DatLiefOrt { get; set; }
			string DatLiefTel { get; set; }
			string DatLiefEmail { get; set; }
			string DatLiefWeb { get; set; }
			string DatSendName { get; set; }
			string DatSendStrasse { get; set; }
			string DatSendPlz { get; set; }
			string DatSendOrt { get; set; }
			string DatSendTel { get; set; }
			string DatSendEmail { get; set; }
			string DatSendWeb { get; set; }
			/// <summary>
			/// Zeitraum is a long? number, while Ident and Status below are plain strings.
			/// </summary>
			long? Zeitraum { get; set; }
			string Ident { get; set; }
			/// <summary>
			/// Status has the same name as the Status column read by StatusQueryEntity and
			/// StatusTaxTypeGuidQueryEntityWithTransferTicket, where it is a read-only string.
			/// </summary>
			string Status { get; set; }
			string SendAfterGuid { get; set; }
			System.DateTime? DateSupplied { get; set; }
			System.DateTime? DateDelivered { get; set; }
			string UserIdAuthor { get; set; }
			string UserIdSender { get; set; }
			string Printform { get; set; }
			bool? IsProducerTest { get; set; }
			bool? IsTest { get; set; }
			bool? IsRepetition { get; set; }
			bool? IsCorrection { get; set; }
			bool? IsToAssignAsSended { get; set; }
			bool? IsTransferRefund { get; set; }
			bool? IsRecallDebtOrder { get; set; }
			string TaxType { get; set; }
			/// <summary>
			/// Year and Code are long? here, while ProminentTaxDataFieldsQueryEntity returns them
			/// as plain long.
			/// </summary>
			long? Year { get; set; }
			long? Code { get; set; }
			string FedTaxNr { get; set; }
			string TaxIdentNr { get; set; }
			/// <summary>
			/// Byte array columns have no size limit at this level, and for callers of this
			/// interface null and a zero-length array are different values.
			/// </summary>
			byte[] Data { get; set; }
			byte[] Result { get; set; }
			byte[] Protocol { get; set; }
			byte[] Employees { get; set; }
			byte[] PdfProtocol { get; set; }
			string ReserveText1 { get; set; }
			string ReserveText2 { get; set; }
			string ReserveText3 { get; set; }
			bool? ReserveFlag1 { get; set; }
			bool? ReserveFlag2 { get; set; }
			bool? ReserveFlag3 { get; set; }
			long? ReserveInt1 { get; set; }
			long? ReserveInt2 { get; set; }
			long? ReserveInt3 { get; set; }
			byte[] ReserveBlob1 { get; set; }
			byte[] ReserveBlob2 { get; set; }
			byte[] ReserveBlob3 { get; set; }
		}
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Both constructors are private, so instances cannot be made with new outside this class;
		/// the parameterless one chains with a null context, which leaves IEntity.Context null.
		/// </summary>
		private TaxDataEntity() : this(null)
		{
		}

		private TaxDataEntity(IEntityContext context)
		{
			this._context = context;
		}
		#endregion

		#region IEntityDataHandler Member
		/// <summary>
		/// Explicit implementation, reached only through IEntityDataHandler. The setter casts to
		/// IData, so any other IEntityData throws InvalidCastException; null passes the cast and
		/// leaves every accessor throwing NullReferenceException until a real row is set.
		/// </summary>
		IEntityData IEntityDataHandler.Data
		{
			get { return this._data; }
			set { this._data = (IData)value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// One cache per instance, empty when the entity is created; Relations declares nothing,
		/// and this class only hands the dictionary out through IEntity.RelatedEntitiesCache.
		/// </summary>
		private Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();
		/// <summary>
		/// The row behind every accessor below. Setting Data again replaces it as a whole, and this
		/// class keeps none of the earlier values.
		/// </summary>
		private IData _data;
		private IEntityContext _context;
		#endregion

		#region IEntity Member
		IEntityContext IEntity.Context
		{
			get { return this._context; }
		}

		Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
		{
			get { return this._relatedEntitiesCache; }
		}

		/// <summary>
		/// Reads the handle from the row itself, so it changes when Data is replaced; with no row
		/// set it throws NullReferenceException.
		/// </summary>
		public IEntityHandle Handle
		{
			get { return ((IEntityHandleProvider) this._data).Handle; }
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Each accessor pair forwards to _data with no checks, conversion or caching: a get
		/// returns the row's value, and a set writes into the row, null included for reference and
		/// nullable types.
		/// </summary>
		public string Guid
		{
			get { return this._data.Guid; }
			set { this._data.Guid = value; }
		}

		public string Version
		{
			get { return this._data.Version; }
			set { this._data.Version = value; }
		}

		public string Creator
		{
			get { return this._data.Creator; }
			set { this._data.Creator = value; }
		}

		public string NameSpace1
		{
			get { return this._data.NameSpace1; }
			set { this._data.NameSpace1 = value; }
		}

		public string PgmName
		{
			get { return this._data.PgmName; }
			set { this._data.PgmName = value; }
		}

		public string PgmId
		{
			get { return this._data.PgmId; }
			set { this._data.PgmId = value; }
		}

		public string AppTitle
		{
			get { return this._data.AppTitle; }
			set { this._data.AppTitle = value; }
		}

		public string RegPath
		{
			get { return this._data.RegPath; }
			set { this._data.RegPath = value; }
		}

		public string Testmerker
		{
			get { return this._data.Testmerker; }
			set { this._data.Testmerker = value; }
		}

		/// <summary>
		/// bool? has three states; a test with == true treats null and false alike, while .Value
		/// throws InvalidOperationException on null.
		/// </summary>
		public bool? Preview
		{
			get { return this._data.Preview; }
			set { this._data.Preview = value; }
		}

		public string TransferTicket
		{
			get { return this._data.TransferTicket; }
			set { this._data.TransferTicket = value; }
		}

		public string NutzdatenTicket
		{
			get { return this._data.NutzdatenTicket; }
			set { this._data.NutzdatenTicket = value; }
		}

		public string EStTeleNummer
		{
			get { return this._data.EStTeleNummer; }
			set { this._data.EStTeleNummer = value; }
		}

		/// <summary>
		/// FirmaId and Firma1 have the same names as two columns of
		/// ProminentTaxDataFieldsQueryEntity, where both are read-only strings.
		/// </summary>
		public string FirmaId
		{
			get { return this._data.FirmaId; }
			set { this._data.FirmaId = value; }
		}

		public string Firma1
		{
			get { return this._data.Firma1; }
			set { this._data.Firma1 = value; }
		}

		public string Firma2
		{
			get { return this._data.Firma2; }
			set { this._data.Firma2 = value; }
		}

		public string Strasse
		{
			get { return this._data.Strasse; }
			set { this._data.Strasse = value; }
		}

		public string Plz
		{
			get { return this._data.Plz; }
			set { this._data.Plz = value; }
		}

		public string Ort
		{
			get { return this._data.Ort; }
			set { this._data.Ort = value; }
		}

		public string Tel
		{
			get { return this._data.Tel; }
			set { this._data.Tel = value; }
		}

		public string Email
		{
			get { return this._data.Email; }
			set { this._data.Email = value; }
		}

		public string Web
		{
			get { return this._data.Web; }
			set { this._data.Web = value; }
		}

		public string FaName
		{
			get { return this._data.FaName; }
			set { this._data.FaName = value; }
		}

		public string FaStrasse
		{
			get { return this._data.FaStrasse; }
			set { this._data.FaStrasse = value; }
		}

		public string FaPlz
		{
			get { return this._data.FaPlz; }
			set { this._data.FaPlz = value; }
		}

		public string FaOrt
		{
			get { return this._data.FaOrt; }
			set { this._data.FaOrt = value; }
		}

		public string FaTel
		{
			get { return this._data.FaTel; }
			set { this._data.FaTel = value; }
		}

		public string FaEmail
		{
			get { return this._data.FaEmail; }
			set { this._data.FaEmail = value; }
		}

		public string FaWeb
		{
			get { return this._data.FaWeb; }
			set { this._data.FaWeb = value; }
		}

		public string SteuerNr
		{
			get { return this._data.SteuerNr; }
			set { this._data.SteuerNr = value; }
		}

		public string SteuerId
		{
			get { return this._data.SteuerId; }
			set { this._data.SteuerId = value; }
		}

		/// <summary>
		/// Setting null stores null on the row; the setter puts no default such as 0 in its place.
		/// </summary>
		public long? BundesLand
		{
			get { return this._data.BundesLand; }
			set { this._data.BundesLand = value; }
		}

		/// <summary>
		/// DateTime? values pass through with no time zone or Kind conversion in this class.
		/// </summary>
		public System.DateTime? DatWVonJahr
		{
			get { return this._data.DatWVonJahr; }
			set { this._data.DatWVonJahr = value; }
		}

		public System.DateTime? DatWBisJahr
		{
			get { return this._data.DatWBisJahr; }
			set { this._data.DatWBisJahr = value; }
		}

		public System.DateTime? DatEndElsSend
		{
			get { return this._data.DatEndElsSend; }
			set { this._data.DatEndElsSend = value; }
		}

		public long? VonMonat
		{
			get { return this._data.VonMonat; }
			set { this._data.VonMonat = value; }
		}

		public long? BisMonat
		{
			get { return this._data.BisMonat; }
			set { this._data.BisMonat = value; }
		}

		/// <summary>
		/// IsKorrektur and IsKennz39ToSend are independent bool? values, and this class does not
		/// tie them to IsCorrection further down.
		/// </summary>
		public bool? IsKorrektur
		{
			get { return this._data.IsKorrektur; }
			set { this._data.IsKorrektur = value; }
		}

		public bool? IsKennz39ToSend
		{
			get { return this._data.IsKennz39ToSend; }
			set { this._data.IsKennz39ToSend = value; }
		}

		public string DatLiefTransfHead
		{
			get { return this._data.DatLiefTransfHead; }
			set { this._data.DatLiefTransfHead = value; }
		}

		public string DatLiefNuDaHead
		{
			get { return this._data.DatLiefNuDaHead; }
			set { this._data.DatLiefNuDaHead = value; }
		}

		public string DatLiefName
		{
			get { return this._data.DatLiefName; }
			set { this._data.DatLiefName = value; }
		}

		public string DatLiefStrasse
		{
			get { return this._data.DatLiefStrasse; }
			set { this._data.DatLiefStrasse = value; }
		}

		public string DatLiefPlz
		{
			get { return this._data.DatLiefPlz; }
			set { this._data.DatLiefPlz = value; }
		}

		public string DatLiefOrt
		{
			get { return this._data.DatLiefOrt; }
			set { this._data.DatLiefOrt = value; }
		}

		public string DatLiefTel
		{
			get { return this._data.DatLiefTel; }
			set { this._data.DatLiefTel = value; }
		}

		public string DatLiefEmail
		{
			get { return this._data.DatLiefEmail; }
			set { this._data.DatLiefEmail = value; }
		}

		public string DatLiefWeb
		{
			get { return this._data.DatLiefWeb; }
			set { this._data.DatLiefWeb = value; }
		}

		public string DatSendName
		{
			get { return this._data.DatSendName; }
			set { this._data.DatSendName = value; }
		}

		public string DatSendStrasse
		{
			get { return this._data.DatSendStrasse; }
			set { this._data.DatSendStrasse = value; }
		}

		public string DatSendPlz
		{
			get { return this._data.DatSendPlz; }
			set { this._data.DatSendPlz = value; }
		}

		public string DatSendOrt
		{
			get { return this._data.DatSendOrt; }
			set { this._data.DatSendOrt = value; }
		}

		public string DatSendTel
		{
			get { return this._data.DatSendTel; }
			set { this._data.DatSendTel = value; }
		}

		public string DatSendEmail
		{
			get { return this._data.DatSendEmail; }
			set { this._data.DatSendEmail = value; }
		}

		public string DatSendWeb
		{
			get { return this._data.DatSendWeb; }
			set { this._data.DatSendWeb = value; }
		}

		/// <summary>
		/// Zeitraum, VonMonat and BisMonat are separate long? values; nothing here derives one from
		/// the others.
		/// </summary>
		public long? Zeitraum
		{
			get { return this._data.Zeitraum; }
			set { this._data.Zeitraum = value; }
		}

		public string Ident
		{
			get { return this._data.Ident; }
			set { this._data.Ident = value; }
		}

		/// <summary>
		/// Writing Status changes only the row object held in _data; this property does not write
		/// to the database.
		/// </summary>
		public string Status
		{
			get { return this._data.Status; }
			set { this._data.Status = value; }
		}

		/// <summary>
		/// SendAfterGuid is a plain string, and this class does not check it against the Guid of
		/// another row.
		/// </summary>
		public string SendAfterGuid
		{
			get { return this._data.SendAfterGuid; }
			set { this._data.SendAfterGuid = value; }
		}

		/// <summary>
		/// DateSupplied and DateDelivered are stored independently, so this class accepts a
		/// DateDelivered earlier than DateSupplied.
		/// </summary>
		public System.DateTime? DateSupplied
		{
			get { return this._data.DateSupplied; }
			set { this._data.DateSupplied = value; }
		}

		public System.DateTime? DateDelivered
		{
			get { return this._data.DateDelivered; }
			set { this._data.DateDelivered = value; }
		}

		public string UserIdAuthor
		{
			get { return this._data.UserIdAuthor; }
			set { this._data.UserIdAuthor = value; }
		}

		public string UserIdSender
		{
			get { return this._data.UserIdSender; }
			set { this._data.UserIdSender = value; }
		}

		public string Printform
		{
			get { return this._data.Printform; }
			set { this._data.Printform = value; }
		}

		/// <summary>
		/// The seven bool? flags from IsProducerTest to IsRecallDebtOrder are set one by one, and
		/// no property here keeps them consistent with each other.
		/// </summary>
		public bool? IsProducerTest
		{
			get { return this._data.IsProducerTest; }
			set { this._data.IsProducerTest = value; }
		}

		public bool? IsTest
		{
			get { return this._data.IsTest; }
			set { this._data.IsTest = value; }
		}

		public bool? IsRepetition
		{
			get { return this._data.IsRepetition; }
			set { this._data.IsRepetition = value; }
		}

		public bool? IsCorrection
		{
			get { return this._data.IsCorrection; }
			set { this._data.IsCorrection = value; }
		}

		public bool? IsToAssignAsSended
		{
			get { return this._data.IsToAssignAsSended; }
			set { this._data.IsToAssignAsSended = value; }
		}

		public bool? IsTransferRefund
		{
			get { return this._data.IsTransferRefund; }
			set { this._data.IsTransferRefund = value; }
		}

		public bool? IsRecallDebtOrder
		{
			get { return this._data.IsRecallDebtOrder; }
			set { this._data.IsRecallDebtOrder = value; }
		}

		public string TaxType
		{
			get { return this._data.TaxType; }
			set { this._data.TaxType = value; }
		}

		/// <summary>
		/// Year is long? here, so code that passes it to the int parameters of
		/// ProminentTaxDataFieldsQueryEntity's year-span load must handle null and needs an
		/// explicit cast to int.
		/// </summary>
		public long? Year
		{
			get { return this._data.Year; }
			set { this._data.Year = value; }
		}

		public long? Code
		{
			get { return this._data.Code; }
			set { this._data.Code = value; }
		}

		public string FedTaxNr
		{
			get { return this._data.FedTaxNr; }
			set { this._data.FedTaxNr = value; }
		}

		public string TaxIdentNr
		{
			get { return this._data.TaxIdentNr; }
			set { this._data.TaxIdentNr = value; }
		}

		/// <summary>
		/// This class makes no copy of the array in either direction; callers get and hand over
		/// whatever array object _data returns or receives.
		/// </summary>
		public byte[] Data
		{
			get { return this._data.Data; }
			set { this._data.Data = value; }
		}

		public byte[] Result
		{
			get { return this._data.Result; }
			set { this._data.Result = value; }
		}

		public byte[] Protocol
		{
			get { return this._data.Protocol; }
			set { this._data.Protocol = value; }
		}

		public byte[] Employees
		{
			get { return this._data.Employees; }
			set { this._data.Employees = value; }
		}

		public byte[] PdfProtocol
		{
			get { return this._data.PdfProtocol; }
			set { this._data.PdfProtocol = value; }
		}

		/// <summary>
		/// ReserveText1 is also among the fields of ProminentTaxDataFieldsQueryEntity; ReserveText2
		/// and ReserveText3 are not.
		/// </summary>
		public string ReserveText1
		{
			get { return this._data.ReserveText1; }
			set { this._data.ReserveText1 = value; }
		}

		public string ReserveText2
		{
			get { return this._data.ReserveText2; }
			set { this._data.ReserveText2 = value; }
		}

		public string ReserveText3
		{
			get { return this._data.ReserveText3; }
			set { this._data.ReserveText3 = value; }
		}

		/// <summary>
		/// ReserveFlag1 is likewise among ProminentTaxDataFieldsQueryEntity's fields, where it is a
		/// plain bool; ReserveFlag2 and ReserveFlag3 are not.
		/// </summary>
		public bool? ReserveFlag1
		{
			get { return this._data.ReserveFlag1; }
			set { this._data.ReserveFlag1 = value; }
		}

		public bool? ReserveFlag2
		{
			get { return this._data.ReserveFlag2; }
			set { this._data.ReserveFlag2 = value; }
		}

		public bool? ReserveFlag3
		{
			get { return this._data.ReserveFlag3; }
			set { this._data.ReserveFlag3 = value; }
		}

		/// <summary>
		/// The reserve ints are long?; assigning an int widens implicitly, but reading the value
		/// back into an int needs an explicit cast and a null check.
		/// </summary>
		public long? ReserveInt1
		{
			get { return this._data.ReserveInt1; }
			set { this._data.ReserveInt1 = value; }
		}

		public long? ReserveInt2
		{
			get { return this._data.ReserveInt2; }
			set { this._data.ReserveInt2 = value; }
		}

		public long? ReserveInt3
		{
			get { return this._data.ReserveInt3; }
			set { this._data.ReserveInt3 = value; }
		}

		/// <summary>
		/// The reserve blobs behave like the other byte[] columns: no copy, no length check, and
		/// null is allowed.
		/// </summary>
		public byte[] ReserveBlob1
		{
			get { return this._data.ReserveBlob1; }
			set { this._data.ReserveBlob1 = value; }
		}

		public byte[] ReserveBlob2
		{
			get { return this._data.ReserveBlob2; }
			set { this._data.ReserveBlob2 = value; }
		}

		/// <summary>
		/// Last column in declaration order, matching the last entry of Fields.All and of IData.
		/// </summary>
		public byte[] ReserveBlob3
		{
			get { return this._data.ReserveBlob3; }
			set { this._data.ReserveBlob3 = value; }
		}
		#endregion
	}
}
