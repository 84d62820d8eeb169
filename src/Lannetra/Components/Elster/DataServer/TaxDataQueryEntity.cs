using System;
using System.Collections.Generic;
using Valvavel.Core.Persistence;
// Auto generated code...

namespace Lannetra.Components.Elster.DataServer
{
    [System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
    public sealed class TaxDataQueryEntity : IQueryEntity, IQueryEntityDataHandler
    {
        private void InitData(IEntityContext context)
        {
            _data = null;
            _context = context;
        }

        private TaxDataQueryEntity()
        {
            InitData(null);
        }

        private TaxDataQueryEntity(IEntityContext context)
        {
            InitData(context);
        }

        #region IQueryEntityDataHandler Members

        IQueryEntityData IQueryEntityDataHandler.Data
        {
            get { return _data; }
            set { _data = (IData)value; }
        }

        IEntityContext IQueryEntity.Context
        {
            get { return _context; }
        }

        #endregion

        #region Selects
        public sealed class Selects
        {
            private Selects() { }
            private static ISelectInfo _default = new SelectInfo("Default");
            public static ISelectInfo Default
            {
                get { return _default; }
            }
        }
        #endregion

        #region Parameters
        public sealed class Parameters
        {
            private Parameters() { }
            private static IParameterInfo _gUID = new ParameterInfo("GUID");
            public static IParameterInfo GUID
            {
                get { return _gUID; }
            }
        }
        #endregion

        #region Fields
        public sealed class Fields
        {
            private Fields() { }

            private static IFieldInfo _guid = new FieldInfo(typeof(TaxDataQueryEntity), "Guid");
            public static IFieldInfo Guid
            {
                get { return _guid; }
            }

            private static IFieldInfo _creator = new FieldInfo(typeof(TaxDataQueryEntity), "Creator");
            public static IFieldInfo Creator
            {
                get { return _creator; }
            }

            private static IFieldInfo _nameSpace1 = new FieldInfo(typeof(TaxDataQueryEntity), "NameSpace1");
            public static IFieldInfo NameSpace1
            {
                get { return _nameSpace1; }
            }

            private static IFieldInfo _pgmName = new FieldInfo(typeof(TaxDataQueryEntity), "PgmName");
            public static IFieldInfo PgmName
            {
                get { return _pgmName; }
            }

            private static IFieldInfo _pgmId = new FieldInfo(typeof(TaxDataQueryEntity), "PgmId");
            public static IFieldInfo PgmId
            {
                get { return _pgmId; }
            }

            private static IFieldInfo _appTitle = new FieldInfo(typeof(TaxDataQueryEntity), "AppTitle");
            public static IFieldInfo AppTitle
            {
                get { return _appTitle; }
            }

            private static IFieldInfo _regPath = new FieldInfo(typeof(TaxDataQueryEntity), "RegPath");
            public static IFieldInfo RegPath
            {
                get { return _regPath; }
            }

            private static IFieldInfo _testmerker = new FieldInfo(typeof(TaxDataQueryEntity), "Testmerker");
            public static IFieldInfo Testmerker
            {
                get { return _testmerker; }
            }

            private static IFieldInfo _preview = new FieldInfo(typeof(TaxDataQueryEntity), "Preview");
            public static IFieldInfo Preview
            {
                get { return _preview; }
            }

            private static IFieldInfo _transferTicket = new FieldInfo(typeof(TaxDataQueryEntity), "TransferTicket");
            public static IFieldInfo TransferTicket
            {
                get { return _transferTicket; }
            }

            private static IFieldInfo _nutzdatenTicket = new FieldInfo(typeof(TaxDataQueryEntity), "NutzdatenTicket");
            public static IFieldInfo NutzdatenTicket
            {
                get { return _nutzdatenTicket; }
            }

            private static IFieldInfo _eStTeleNummer = new FieldInfo(typeof(TaxDataQueryEntity), "EStTeleNummer");
            public static IFieldInfo EStTeleNummer
            {
                get { return _eStTeleNummer; }
            }

            private static IFieldInfo _firmaId = new FieldInfo(typeof(TaxDataQueryEntity), "FirmaId");
            public static IFieldInfo FirmaId
            {
                get { return _firmaId; }
            }

            private static IFieldInfo _firma1 = new FieldInfo(typeof(TaxDataQueryEntity), "Firma1");
            public static IFieldInfo Firma1
            {
                get { return _firma1; }
            }

            private static IFieldInfo _firma2 = new FieldInfo(typeof(TaxDataQueryEntity), "Firma2");
            public static IFieldInfo Firma2
            {
                get { return _firma2; }
            }

            private static IFieldInfo _strasse = new FieldInfo(typeof(TaxDataQueryEntity), "Strasse");
            public static IFieldInfo Strasse
            {
                get { return _strasse; }
            }

            private static IFieldInfo _plz = new FieldInfo(typeof(TaxDataQueryEntity), "Plz");
            public static IFieldInfo Plz
            {
                get { return _plz; }
            }

            private static IFieldInfo _ort = new FieldInfo(typeof(TaxDataQueryEntity), "Ort");
            public static IFieldInfo Ort
            {
                get { return _ort; }
            }

            private static IFieldInfo _tel = new FieldInfo(typeof(TaxDataQueryEntity), "Tel");
            public static IFieldInfo Tel
            {
                get { return _tel; }
            }

            private static IFieldInfo _email = new FieldInfo(typeof(TaxDataQueryEntity), "Email");
            public static IFieldInfo Email
            {
                get { return _email; }
            }

            private static IFieldInfo _web = new FieldInfo(typeof(TaxDataQueryEntity), "Web");
            public static IFieldInfo Web
            {
                get { return _web; }
            }

            private static IFieldInfo _faName = new FieldInfo(typeof(TaxDataQueryEntity), "FaName");
            public static IFieldInfo FaName
            {
                get { return _faName; }
            }

            private static IFieldInfo _faStrasse = new FieldInfo(typeof(TaxDataQueryEntity), "FaStrasse");
            public static IFieldInfo FaStrasse
            {
                get { return _faStrasse; }
            }

            private static IFieldInfo _faPlz = new FieldInfo(typeof(TaxDataQueryEntity), "FaPlz");
            public static IFieldInfo FaPlz
            {
                get { return _faPlz; }
            }

            private static IFieldInfo _faOrt = new FieldInfo(typeof(TaxDataQueryEntity), "FaOrt");
            public static IFieldInfo FaOrt
            {
                get { return _faOrt; }
            }

            private static IFieldInfo _faTel = new FieldInfo(typeof(TaxDataQueryEntity), "FaTel");
            public static IFieldInfo FaTel
            {
                get { return _faTel; }
            }

            private static IFieldInfo _faEmail = new FieldInfo(typeof(TaxDataQueryEntity), "FaEmail");
            public static IFieldInfo FaEmail
            {
                get { return _faEmail; }
            }

            private static IFieldInfo _faWeb = new FieldInfo(typeof(TaxDataQueryEntity), "FaWeb");
            public static IFieldInfo FaWeb
            {
                get { return _faWeb; }
            }

            private static IFieldInfo _steuerNr = new FieldInfo(typeof(TaxDataQueryEntity), "SteuerNr");
            public static IFieldInfo SteuerNr
            {
                get { return _steuerNr; }
            }

            private static IFieldInfo _steuerId = new FieldInfo(typeof(TaxDataQueryEntity), "SteuerId");
            public static IFieldInfo SteuerId
            {
                get { return _steuerId; }
            }

            private static IFieldInfo _bundesLand = new FieldInfo(typeof(TaxDataQueryEntity), "BundesLand");
            public static IFieldInfo BundesLand
            {
                get { return _bundesLand; }
            }

            private static IFieldInfo _datWVonJahr = new FieldInfo(typeof(TaxDataQueryEntity), "DatWVonJahr");
            public static IFieldInfo DatWVonJahr
            {
                get { return _datWVonJahr; }
            }

            private static IFieldInfo _datWBisJahr = new FieldInfo(typeof(TaxDataQueryEntity), "DatWBisJahr");
            public static IFieldInfo DatWBisJahr
            {
                get { return _datWBisJahr; }
            }

            private static IFieldInfo _datEndElsSend = new FieldInfo(typeof(TaxDataQueryEntity), "DatEndElsSend");
            public static IFieldInfo DatEndElsSend
            {
                get { return _datEndElsSend; }
            }

            private static IFieldInfo _vonMonat = new FieldInfo(typeof(TaxDataQueryEntity), "VonMonat");
            public static IFieldInfo VonMonat
            {
                get { return _vonMonat; }
            }

            private static IFieldInfo _bisMonat = new FieldInfo(typeof(TaxDataQueryEntity), "BisMonat");
            public static IFieldInfo BisMonat
            {
                get { return _bisMonat; }
            }

            private static IFieldInfo _isKorrektur = new FieldInfo(typeof(TaxDataQueryEntity), "IsKorrektur");
            public static IFieldInfo IsKorrektur
            {
                get { return _isKorrektur; }
            }

            private static IFieldInfo _isKennz39ToSend = new FieldInfo(typeof(TaxDataQueryEntity), "IsKennz39ToSend");
            public static IFieldInfo IsKennz39ToSend
            {
                get { return _isKennz39ToSend; }
            }

            private static IFieldInfo _datLiefTransfHead = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefTransfHead");
            public static IFieldInfo DatLiefTransfHead
            {
                get { return _datLiefTransfHead; }
            }

            private static IFieldInfo _datLiefNuDaHead = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefNuDaHead");
            public static IFieldInfo DatLiefNuDaHead
            {
                get { return _datLiefNuDaHead; }
            }

            private static IFieldInfo _datLiefName = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefName");
            public static IFieldInfo DatLiefName
            {
                get { return _datLiefName; }
            }

            private static IFieldInfo _datLiefStrasse = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefStrasse");
            public static IFieldInfo DatLiefStrasse
            {
                get { return _datLiefStrasse; }
            }

            private static IFieldInfo _datLiefPlz = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefPlz");
            public static IFieldInfo DatLiefPlz
            {
                get { return _datLiefPlz; }
            }

            private static IFieldInfo _datLiefOrt = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefOrt");
            public static IFieldInfo DatLiefOrt
            {
                get { return _datLiefOrt; }
            }

            private static IFieldInfo _datLiefTel = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefTel");
            public static IFieldInfo DatLiefTel
            {
                get { return _datLiefTel; }
            }

            private static IFieldInfo _datLiefEmail = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefEmail");
            public static IFieldInfo DatLiefEmail
            {
                get { return _datLiefEmail; }
            }

            private static IFieldInfo _datLiefWeb = new FieldInfo(typeof(TaxDataQueryEntity), "DatLiefWeb");
            public static IFieldInfo DatLiefWeb
            {
                get { return _datLiefWeb; }
            }

            private static IFieldInfo _datSendName = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendName");
            public static IFieldInfo DatSendName
            {
                get { return _datSendName; }
            }

            private static IFieldInfo _datSendStrasse = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendStrasse");
            public static IFieldInfo DatSendStrasse
            {
                get { return _datSendStrasse; }
            }

            private static IFieldInfo _datSendPlz = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendPlz");
            public static IFieldInfo DatSendPlz
            {
                get { return _datSendPlz; }
            }

            private static IFieldInfo _datSendOrt = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendOrt");
            public static IFieldInfo DatSendOrt
            {
                get { return _datSendOrt; }
            }

            private static IFieldInfo _datSendTel = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendTel");
            public static IFieldInfo DatSendTel
            {
                get { return _datSendTel; }
            }

            private static IFieldInfo _datSendEmail = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendEmail");
            public static IFieldInfo DatSendEmail
            {
                get { return _datSendEmail; }
            }

            private static IFieldInfo _datSendWeb = new FieldInfo(typeof(TaxDataQueryEntity), "DatSendWeb");
            public static IFieldInfo DatSendWeb
            {
                get { return _datSendWeb; }
            }

            private static IFieldInfo _zeitraum = new FieldInfo(typeof(TaxDataQueryEntity), "Zeitraum");
            public static IFieldInfo Zeitraum
            {
                get { return _zeitraum; }
            }

            private static IFieldInfo _ident = new FieldInfo(typeof(TaxDataQueryEntity), "Ident");
            public static IFieldInfo Ident
            {
                get { return _ident; }
            }

            private static IFieldInfo _status = new FieldInfo(typeof(TaxDataQueryEntity), "Status");
            public static IFieldInfo Status
            {
                get { return _status; }
            }

            private static IFieldInfo _sendAfterGuid = new FieldInfo(typeof(TaxDataQueryEntity), "SendAfterGuid");
            public static IFieldInfo SendAfterGuid
            {
                get { return _sendAfterGuid; }
            }

            private static IFieldInfo _dateSupplied = new FieldInfo(typeof(TaxDataQueryEntity), "DateSupplied");
            public static IFieldInfo DateSupplied
            {
                get { return _dateSupplied; }
            }

            private static IFieldInfo _dateDelivered = new FieldInfo(typeof(TaxDataQueryEntity), "DateDelivered");
            public static IFieldInfo DateDelivered
            {
                get { return _dateDelivered; }
            }

            private static IFieldInfo _dateElstam = new FieldInfo(typeof(TaxDataQueryEntity), "DateElstam");
            public static IFieldInfo DateElstam
            {
                get { return _dateElstam; }
            }

            private static IFieldInfo _userIdAuthor = new FieldInfo(typeof(TaxDataQueryEntity), "UserIdAuthor");
            public static IFieldInfo UserIdAuthor
            {
                get { return _userIdAuthor; }
            }

            private static IFieldInfo _userIdSender = new FieldInfo(typeof(TaxDataQueryEntity), "UserIdSender");
            public static IFieldInfo UserIdSender
            {
                get { return _userIdSender; }
            }

            private static IFieldInfo _materialnummer = new FieldInfo(typeof(TaxDataQueryEntity), "Materialnummer");
            public static IFieldInfo Materialnummer
            {
                get { return _materialnummer; }
            }

            private static IFieldInfo _isProducerTest = new FieldInfo(typeof(TaxDataQueryEntity), "IsProducerTest");
            public static IFieldInfo IsProducerTest
            {
                get { return _isProducerTest; }
            }

            private static IFieldInfo _isTest = new FieldInfo(typeof(TaxDataQueryEntity), "IsTest");
            public static IFieldInfo IsTest
            {
                get { return _isTest; }
            }

            private static IFieldInfo _isRepetition = new FieldInfo(typeof(TaxDataQueryEntity), "IsRepetition");
            public static IFieldInfo IsRepetition
            {
                get { return _isRepetition; }
            }

            private static IFieldInfo _isCorrection = new FieldInfo(typeof(TaxDataQueryEntity), "IsCorrection");
            public static IFieldInfo IsCorrection
            {
                get { return _isCorrection; }
            }

            private static IFieldInfo _isToAssignAsSended = new FieldInfo(typeof(TaxDataQueryEntity), "IsToAssignAsSended");
            public static IFieldInfo IsToAssignAsSended
            {
                get { return _isToAssignAsSended; }
            }

            private static IFieldInfo _isTransferRefund = new FieldInfo(typeof(TaxDataQueryEntity), "IsTransferRefund");
            public static IFieldInfo IsTransferRefund
            {
                get { return _isTransferRefund; }
            }

            private static IFieldInfo _isRecallDebtOrder = new FieldInfo(typeof(TaxDataQueryEntity), "IsRecallDebtOrder");
            public static IFieldInfo IsRecallDebtOrder
            {
                get { return _isRecallDebtOrder; }
            }

            private static IFieldInfo _taxType = new FieldInfo(typeof(TaxDataQueryEntity), "TaxType");
            public static IFieldInfo TaxType
            {
                get { return _taxType; }
            }

            private static IFieldInfo _year = new FieldInfo(typeof(TaxDataQueryEntity), "Year");
            public static IFieldInfo Year
            {
                get { return _year; }
            }

            private static IFieldInfo _code = new FieldInfo(typeof(TaxDataQueryEntity), "Code");
            public static IFieldInfo Code
            {
                get { return _code; }
            }

            private static IFieldInfo _fedTaxNr = new FieldInfo(typeof(TaxDataQueryEntity), "FedTaxNr");
            public static IFieldInfo FedTaxNr
            {
                get { return _fedTaxNr; }
            }

            private static IFieldInfo _taxIdentNr = new FieldInfo(typeof(TaxDataQueryEntity), "TaxIdentNr");
            public static IFieldInfo TaxIdentNr
            {
                get { return _taxIdentNr; }
            }

            private static IFieldInfo _companyGuid = new FieldInfo(typeof(TaxDataQueryEntity), "CompanyGuid");
            public static IFieldInfo CompanyGuid
            {
                get { return _companyGuid; }
            }

            private static IFieldInfo _dateAbrech = new FieldInfo(typeof(TaxDataQueryEntity), "DateAbrech");
            public static IFieldInfo DateAbrech
            {
                get { return _dateAbrech; }
            }

            private static IFieldInfo _ericTransferHandle = new FieldInfo(typeof(TaxDataQueryEntity), "EricTransferHandle");
            public static IFieldInfo EricTransferHandle
            {
                get { return _ericTransferHandle; }
            }

            private static IFieldInfo _hideTaxCase = new FieldInfo(typeof(TaxDataQueryEntity), "HideTaxCase");
            public static IFieldInfo HideTaxCase
            {
                get { return _hideTaxCase; }
            }

            private static IFieldInfo _ericReturnCode = new FieldInfo(typeof(TaxDataQueryEntity), "EricReturnCode");
            public static IFieldInfo EricReturnCode
            {
                get { return _ericReturnCode; }
            }

            private static IFieldInfo[] _all = new IFieldInfo[]
            {
            _guid, _creator, _nameSpace1, _pgmName, _pgmId, _appTitle, _regPath, _testmerker, _preview, _transferTicket, 
            _nutzdatenTicket, _eStTeleNummer, _firmaId, _firma1, _firma2, _strasse, _plz, _ort, _tel, _email, 
            _web, _faName, _faStrasse, _faPlz, _faOrt, _faTel, _faEmail, _faWeb, _steuerNr, _steuerId, 
            _bundesLand, _datWVonJahr, _datWBisJahr, _datEndElsSend, _vonMonat, _bisMonat, _isKorrektur, _isKennz39ToSend, _datLiefTransfHead, _datLiefNuDaHead, 
            _datLiefName, _datLiefStrasse, _datLiefPlz, _datLiefOrt, _datLiefTel, _datLiefEmail, _datLiefWeb, _datSendName, _datSendStrasse, _datSendPlz, 
            _datSendOrt, _datSendTel, _datSendEmail, _datSendWeb, _zeitraum, _ident, _status, _sendAfterGuid, _dateSupplied, _dateDelivered, 
            _dateElstam, _userIdAuthor, _userIdSender, _materialnummer, _isProducerTest, _isTest, _isRepetition, _isCorrection, _isToAssignAsSended, _isTransferRefund, 
            _isRecallDebtOrder, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _companyGuid, _dateAbrech, _ericTransferHandle, _hideTaxCase, 
            _ericReturnCode
            };

            public static IEnumerable<IFieldInfo> All
            {
                get { return _all; }
            }
        }
        #endregion

        #region Data Interface
        public interface IData : IQueryEntityData
        {
            string Guid { get; }
            string Creator { get; }
            string NameSpace1 { get; }
            string PgmName { get; }
            string PgmId { get; }
            string AppTitle { get; }
            string RegPath { get; }
            string Testmerker { get; }
            Nullable<bool> Preview { get; }
            string TransferTicket { get; }
            string NutzdatenTicket { get; }
            string EStTeleNummer { get; }
            string FirmaId { get; }
            string Firma1 { get; }
            string Firma2 { get; }
            string Strasse { get; }
            string Plz { get; }
            string Ort { get; }
            string Tel { get; }
            string Email { get; }
            string Web { get; }
            string FaName { get; }
            string FaStrasse { get; }
            string FaPlz { get; }
            string FaOrt { get; }
            string FaTel { get; }
            string FaEmail { get; }
            string FaWeb { get; }
            string SteuerNr { get; }
            string SteuerId { get; }
            Nullable<long> BundesLand { get; }
            Nullable<System.DateTime> DatWVonJahr { get; }
            Nullable<System.DateTime> DatWBisJahr { get; }
            Nullable<System.DateTime> DatEndElsSend { get; }
            Nullable<long> VonMonat { get; }
            Nullable<long> BisMonat { get; }
            Nullable<bool> IsKorrektur { get; }
            Nullable<bool> IsKennz39ToSend { get; }
            string DatLiefTransfHead { get; }
            string DatLiefNuDaHead { get; }
            string DatLiefName { get; }
            string DatLiefStrasse { get; }
            string DatLiefPlz { get; }
            string DatLiefOrt { get; }
            string DatLiefTel { get; }
            string DatLiefEmail { get; }
            string DatLiefWeb { get; }
            string DatSendName { get; }
            string DatSendStrasse { get; }
            string DatSendPlz { get; }
            string DatSendOrt { get; }
            string DatSendTel { get; }
            string DatSendEmail { get; }
            string DatSendWeb { get; }
            Nullable<long> Zeitraum { get; }
            string Ident { get; }
            string Status { get; }
            string SendAfterGuid { get; }
            Nullable<System.DateTime> DateSupplied { get; }
            Nullable<System.DateTime> DateDelivered { get; }
            Nullable<System.DateTime> DateElstam { get; }
            string UserIdAuthor { get; }
            string UserIdSender { get; }
            string Materialnummer { get; }
            Nullable<bool> IsProducerTest { get; }
            Nullable<bool> IsTest { get; }
            Nullable<bool> IsRepetition { get; }
            Nullable<bool> IsCorrection { get; }
            Nullable<bool> IsToAssignAsSended { get; }
            Nullable<bool> IsTransferRefund { get; }
            Nullable<bool> IsRecallDebtOrder { get; }
            string TaxType { get; }
            Nullable<long> Year { get; }
            Nullable<long> Code { get; }
            string FedTaxNr { get; }
            string TaxIdentNr { get; }
            string CompanyGuid { get; }
            Nullable<System.DateTime> DateAbrech { get; }
            string EricTransferHandle { get; }
            Nullable<bool> HideTaxCase { get; }
            Nullable<long> EricReturnCode { get; }
        }
        #endregion

        private IData _data;
        private IEntityContext _context;

        #region Properties
        public string Guid
        {
            get { return _data.Guid; }
        }

        public string Creator
        {
            get { return _data.Creator; }
        }

        public string NameSpace1
        {
            get { return _data.NameSpace1; }
        }

        public string PgmName
        {
            get { return _data.PgmName; }
        }

        public string PgmId
        {
            get { return _data.PgmId; }
        }

        public string AppTitle
        {
            get { return _data.AppTitle; }
        }

        public string RegPath
        {
            get { return _data.RegPath; }
        }

        public string Testmerker
        {
            get { return _data.Testmerker; }
        }

        public Nullable<bool> Preview
        {
            get { return _data.Preview; }
        }

        public string TransferTicket
        {
            get { return _data.TransferTicket; }
        }

        public string NutzdatenTicket
        {
            get { return _data.NutzdatenTicket; }
        }

        public string EStTeleNummer
        {
            get { return _data.EStTeleNummer; }
        }

        public string FirmaId
        {
            get { return _data.FirmaId; }
        }

        public string Firma1
        {
            get { return _data.Firma1; }
        }

        public string Firma2
        {
            get { return _data.Firma2; }
        }

        public string Strasse
        {
            get { return _data.Strasse; }
        }

        public string Plz
        {
            get { return _data.Plz; }
        }

        public string Ort
        {
            get { return _data.Ort; }
        }

        public string Tel
        {
            get { return _data.Tel; }
        }

        public string Email
        {
            get { return _data.Email; }
        }

        public string Web
        {
            get { return _data.Web; }
        }

        public string FaName
        {
            get { return _data.FaName; }
        }

        public string FaStrasse
        {
            get { return _data.FaStrasse; }
        }

        public string FaPlz
        {
            get { return _data.FaPlz; }
        }

        public string FaOrt
        {
            get { return _data.FaOrt; }
        }

        public string FaTel
        {
            get { return _data.FaTel; }
        }

        public string FaEmail
        {
            get { return _data.FaEmail; }
        }

        public string FaWeb
        {
            get { return _data.FaWeb; }
        }

        public string SteuerNr
        {
            get { return _data.SteuerNr; }
        }

        public string SteuerId
        {
            get { return _data.SteuerId; }
        }

        public Nullable<long> BundesLand
        {
            get { return _data.BundesLand; }
        }

        public Nullable<System.DateTime> DatWVonJahr
        {
            get { return _data.DatWVonJahr; }
        }

        public Nullable<System.DateTime> DatWBisJahr
        {
            get { return _data.DatWBisJahr; }
        }

        public Nullable<System.DateTime> DatEndElsSend
        {
            get { return _data.DatEndElsSend; }
        }

        public Nullable<long> VonMonat
        {
            get { return _data.VonMonat; }
        }

        public Nullable<long> BisMonat
        {
            get { return _data.BisMonat; }
        }

        public Nullable<bool> IsKorrektur
        {
            get { return _data.IsKorrektur; }
        }

        public Nullable<bool> IsKennz39ToSend
        {
            get { return _data.IsKennz39ToSend; }
        }

        public string DatLiefTransfHead
        {
            get { return _data.DatLiefTransfHead; }
        }

        public string DatLiefNuDaHead
        {
            get { return _data.DatLiefNuDaHead; }
        }

        public string DatLiefName
        {
            get { return _data.DatLiefName; }
        }

        public string DatLiefStrasse
        {
            get { return _data.DatLiefStrasse; }
        }

        public string DatLiefPlz
        {
            get { return _data.DatLiefPlz; }
        }

        public string DatLiefOrt
        {
            get { return _data.DatLiefOrt; }
        }

        public string DatLiefTel
        {
            get { return _data.DatLiefTel; }
        }

        public string DatLiefEmail
        {
            get { return _data.DatLiefEmail; }
        }

        public string DatLiefWeb
        {
            get { return _data.DatLiefWeb; }
        }

        public string DatSendName
        {
            get { return _data.DatSendName; }
        }

        public string DatSendStrasse
        {
            get { return _data.DatSendStrasse; }
        }

        public string DatSendPlz
        {
            get { return _data.DatSendPlz; }
        }

        public string DatSendOrt
        {
            get { return _data.DatSendOrt; }
        }

        public string DatSendTel
        {
            get { return _data.DatSendTel; }
        }

        public string DatSendEmail
        {
            get { return _data.DatSendEmail; }
        }

        public string DatSendWeb
        {
            get { return _data.DatSendWeb; }
        }

        public Nullable<long> Zeitraum
        {
            get { return _data.Zeitraum; }
        }

        public string Ident
        {
            get { return _data.Ident; }
        }

        public string Status
        {
            get { return _data.Status; }
        }

        public string SendAfterGuid
        {
            get { return _data.SendAfterGuid; }
        }

        public Nullable<System.DateTime> DateSupplied
        {
            get { return _data.DateSupplied; }
        }

        public Nullable<System.DateTime> DateDelivered
        {
            get { return _data.DateDelivered; }
        }

        public Nullable<System.DateTime> DateElstam
        {
            get { return _data.DateElstam; }
        }

        public string UserIdAuthor
        {
            get { return _data.UserIdAuthor; }
        }

        public string UserIdSender
        {
            get { return _data.UserIdSender; }
        }

        public string Materialnummer
        {
            get { return _data.Materialnummer; }
        }

        public Nullable<bool> IsProducerTest
        {
            get { return _data.IsProducerTest; }
        }

        public Nullable<bool> IsTest
        {
            get { return _data.IsTest; }
        }

        public Nullable<bool> IsRepetition
        {
            get { return _data.IsRepetition; }
        }

        public Nullable<bool> IsCorrection
        {
            get { return _data.IsCorrection; }
        }

        public Nullable<bool> IsToAssignAsSended
        {
            get { return _data.IsToAssignAsSended; }
        }

        public Nullable<bool> IsTransferRefund
        {
            get { return _data.IsTransferRefund; }
        }

        public Nullable<bool> IsRecallDebtOrder
        {
            get { return _data.IsRecallDebtOrder; }
        }

        public string TaxType
        {
            get { return _data.TaxType; }
        }

        public Nullable<long> Year
        {
            get { return _data.Year; }
        }

        public Nullable<long> Code
        {
            get { return _data.Code; }
        }

        public string FedTaxNr
        {
            get { return _data.FedTaxNr; }
        }

        public string TaxIdentNr
        {
            get { return _data.TaxIdentNr; }
        }

        public string CompanyGuid
        {
            get { return _data.CompanyGuid; }
        }

        public Nullable<System.DateTime> DateAbrech
        {
            get { return _data.DateAbrech; }
        }

        public string EricTransferHandle
        {
            get { return _data.EricTransferHandle; }
        }

        public Nullable<bool> HideTaxCase
        {
            get { return _data.HideTaxCase; }
        }

        public Nullable<long> EricReturnCode
        {
            get { return _data.EricReturnCode; }
        }

        #endregion

        #region Methods
        public static TaxDataQueryEntity LoadEntityDefault(string gUID)
        {
            QueryEntityAccessor<TaxDataQueryEntity> accessor = new QueryEntityAccessor<TaxDataQueryEntity>();
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(Parameters.GUID, gUID));
            return accessor.LoadEntity(parameters, Selects.Default);
        }

        public static IList<TaxDataQueryEntity> LoadEntitiesDefault(string gUID)
        {
            QueryEntityAccessor<TaxDataQueryEntity> accessor = new QueryEntityAccessor<TaxDataQueryEntity>();
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(Parameters.GUID, gUID));
            return accessor.LoadEntities(parameters, Selects.Default);
        }
        #endregion

    }
}
