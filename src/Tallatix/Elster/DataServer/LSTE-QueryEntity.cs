namespace Tallatix.Elster.DataServer
{
    using System.CodeDom.Compiler;

    [GeneratedCode("Tallatix EntityDesigner", "3.0")]
   public sealed class TaxDataQueryEntity : Valvavel.Core.Persistence.IQueryEntity,
          Valvavel.Core.Persistence.IQueryEntityDataHandler
   {
       #region Ctor & Data exchange

        private IData _data;
        private Valvavel.Core.Persistence.IEntityContext _context;

        private TaxDataQueryEntity()
            : this(null)
        {
        }

        private TaxDataQueryEntity(Valvavel.Core.Persistence.IEntityContext context)
        {
            this._context = context;
        }

       Valvavel.Core.Persistence.IQueryEntityData Valvavel.Core.Persistence.IQueryEntityDataHandler.Data
       {
           get { return this._data; }
           set { this._data = (IData)value; }
       }

        #endregion

        #region IQueryEntity implementation

        Valvavel.Core.Persistence.IEntityContext Valvavel.Core.Persistence.IQueryEntity.Context
        {
            get { return this._context; }
        }

    #endregion

#region Public properties 


        public string Guid
        {
            get { return this._data.Guid; } 
        }

        public string Creator
        {
            get { return this._data.Creator; } 
        }

        public string NameSpace1
        {
            get { return this._data.NameSpace1; } 
        }

        public string PgmName
        {
            get { return this._data.PgmName; } 
        }

        public string PgmId
        {
            get { return this._data.PgmId; } 
        }

        public string AppTitle
        {
            get { return this._data.AppTitle; } 
        }

        public string RegPath
        {
            get { return this._data.RegPath; } 
        }

        public string Testmerker
        {
            get { return this._data.Testmerker; } 
        }

        public bool? Preview
        {
            get { return this._data.Preview; } 
        }

        public string TransferTicket
        {
            get { return this._data.TransferTicket; } 
        }

        public string NutzdatenTicket
        {
            get { return this._data.NutzdatenTicket; } 
        }

        public string EStTeleNummer
        {
            get { return this._data.EStTeleNummer; } 
        }

        public string FirmaId
        {
            get { return this._data.FirmaId; } 
        }

        public string Firma1
        {
            get { return this._data.Firma1; } 
        }

        public string Firma2
        {
            get { return this._data.Firma2; } 
        }

        public string Strasse
        {
            get { return this._data.Strasse; } 
        }

        public string Plz
        {
            get { return this._data.Plz; } 
        }

        public string Ort
        {
            get { return this._data.Ort; } 
        }

        public string Tel
        {
            get { return this._data.Tel; } 
        }

        public string Email
        {
            get { return this._data.Email; } 
        }

        public string Web
        {
            get { return this._data.Web; } 
        }

        public string FaName
        {
            get { return this._data.FaName; } 
        }

        public string FaStrasse
        {
            get { return this._data.FaStrasse; } 
        }

        public string FaPlz
        {
            get { return this._data.FaPlz; } 
        }

        public string FaOrt
        {
            get { return this._data.FaOrt; } 
        }

        public string FaTel
        {
            get { return this._data.FaTel; } 
        }

        public string FaEmail
        {
            get { return this._data.FaEmail; } 
        }

        public string FaWeb
        {
            get { return this._data.FaWeb; } 
        }

        public string SteuerNr
        {
            get { return this._data.SteuerNr; } 
        }

        public string SteuerId
        {
            get { return this._data.SteuerId; } 
        }

        public long? BundesLand
        {
            get { return this._data.BundesLand; } 
        }

        public System.DateTime? DatWVonJahr
        {
            get { return this._data.DatWVonJahr; } 
        }

        public System.DateTime? DatWBisJahr
        {
            get { return this._data.DatWBisJahr; } 
        }

        public System.DateTime? DatEndElsSend
        {
            get { return this._data.DatEndElsSend; } 
        }

        public long? VonMonat
        {
            get { return this._data.VonMonat; } 
        }

        public long? BisMonat
        {
            get { return this._data.BisMonat; } 
        }

        public bool? IsKorrektur
        {
            get { return this._data.IsKorrektur; } 
        }

        public bool? IsKennz39ToSend
        {
            get { return this._data.IsKennz39ToSend; } 
        }

        public string DatLiefTransfHead
        {
            get { return this._data.DatLiefTransfHead; } 
        }

        public string DatLiefNuDaHead
        {
            get { return this._data.DatLiefNuDaHead; } 
        }

        public string DatLiefName
        {
            get { return this._data.DatLiefName; } 
        }

        public string DatLiefStrasse
        {
            get { return this._data.DatLiefStrasse; } 
        }

        public string DatLiefPlz
        {
            get { return this._data.DatLiefPlz; } 
        }

        public string DatLiefOrt
        {
            get { return this._data.DatLiefOrt; } 
        }

        public string DatLiefTel
        {
            get { return this._data.DatLiefTel; } 
        }

        public string DatLiefEmail
        {
            get { return this._data.DatLiefEmail; } 
        }

        public string DatLiefWeb
        {
            get { return this._data.DatLiefWeb; } 
        }

        public string DatSendName
        {
            get { return this._data.DatSendName; } 
        }

        public string DatSendStrasse
        {
            get { return this._data.DatSendStrasse; } 
        }

        public string DatSendPlz
        {
            get { return this._data.DatSendPlz; } 
        }

        public string DatSendOrt
        {
            get { return this._data.DatSendOrt; } 
        }

        public string DatSendTel
        {
            get { return this._data.DatSendTel; } 
        }

        public string DatSendEmail
        {
            get { return this._data.DatSendEmail; } 
        }

        public string DatSendWeb
        {
            get { return this._data.DatSendWeb; } 
        }

        public long? Zeitraum
        {
            get { return this._data.Zeitraum; } 
        }

        public string Ident
        {
            get { return this._data.Ident; } 
        }

        public string Status
        {
            get { return this._data.Status; } 
        }

        public string SendAfterGuid
        {
            get { return this._data.SendAfterGuid; } 
        }

        public System.DateTime? DateSupplied
        {
            get { return this._data.DateSupplied; } 
        }

        public System.DateTime? DateDelivered
        {
            get { return this._data.DateDelivered; } 
        }

        public string UserIdAuthor
        {
            get { return this._data.UserIdAuthor; } 
        }

        public string UserIdSender
        {
            get { return this._data.UserIdSender; } 
        }

        public string Printform
        {
            get { return this._data.Printform; } 
        }

        public bool? IsProducerTest
        {
            get { return this._data.IsProducerTest; } 
        }

        public bool? IsTest
        {
            get { return this._data.IsTest; } 
        }

        public bool? IsRepetition
        {
            get { return this._data.IsRepetition; } 
        }

        public bool? IsCorrection
        {
            get { return this._data.IsCorrection; } 
        }

        public bool? IsToAssignAsSended
        {
            get { return this._data.IsToAssignAsSended; } 
        }

        public bool? IsTransferRefund
        {
            get { return this._data.IsTransferRefund; } 
        }

        public bool? IsRecallDebtOrder
        {
            get { return this._data.IsRecallDebtOrder; } 
        }

        public string TaxType
        {
            get { return this._data.TaxType; } 
        }

        public long? Year
        {
            get { return this._data.Year; } 
        }

        public long? Code
        {
            get { return this._data.Code; } 
        }

        public string FedTaxNr
        {
            get { return this._data.FedTaxNr; } 
        }

        public string TaxIdentNr
        {
            get { return this._data.TaxIdentNr; } 
        }

        public byte[] Data
        {
            get { return this._data.Data; } 
        }

        public byte[] Result
        {
            get { return this._data.Result; } 
        }

        public byte[] Protocol
        {
            get { return this._data.Protocol; } 
        }

        public byte[] Employees
        {
            get { return this._data.Employees; } 
        }

        public byte[] PdfProtocol
        {
            get { return this._data.PdfProtocol; } 
        }

        public string ReserveText1
        {
            get { return this._data.ReserveText1; } 
        }

        public string ReserveText2
        {
            get { return this._data.ReserveText2; } 
        }

        public string ReserveText3
        {
            get { return this._data.ReserveText3; } 
        }

        public bool ReserveFlag1
        {
            get { return this._data.ReserveFlag1; } 
        }

        public int? ReserveInt1
        {
            get { return this._data.ReserveInt1; } 
        }

        public byte[] ReserveBlob1
        {
            get { return this._data.ReserveBlob1; } 
        }

        public byte[] ReserveBlob2
        {
            get { return this._data.ReserveBlob2; } 
        }

        public byte[] ReserveBlob3
        {
            get { return this._data.ReserveBlob3; } 
        }


#endregion

#region Fields

public sealed class Fields
	{
		private Fields()
		{
		}

		public static Valvavel.Core.Persistence.IFieldInfo Guid
		{
			get { return _guid; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Creator
		{
			get { return _creator; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo NameSpace1
		{
			get { return _nameSpace1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo PgmName
		{
			get { return _pgmName; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo PgmId
		{
			get { return _pgmId; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo AppTitle
		{
			get { return _appTitle; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo RegPath
		{
			get { return _regPath; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Testmerker
		{
			get { return _testmerker; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Preview
		{
			get { return _preview; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo TransferTicket
		{
			get { return _transferTicket; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo NutzdatenTicket
		{
			get { return _nutzdatenTicket; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo EStTeleNummer
		{
			get { return _eStTeleNummer; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FirmaId
		{
			get { return _firmaId; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Firma1
		{
			get { return _firma1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Firma2
		{
			get { return _firma2; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Strasse
		{
			get { return _strasse; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Plz
		{
			get { return _plz; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Ort
		{
			get { return _ort; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Tel
		{
			get { return _tel; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Email
		{
			get { return _email; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Web
		{
			get { return _web; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaName
		{
			get { return _faName; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaStrasse
		{
			get { return _faStrasse; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaPlz
		{
			get { return _faPlz; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaOrt
		{
			get { return _faOrt; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaTel
		{
			get { return _faTel; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaEmail
		{
			get { return _faEmail; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FaWeb
		{
			get { return _faWeb; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo SteuerNr
		{
			get { return _steuerNr; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo SteuerId
		{
			get { return _steuerId; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo BundesLand
		{
			get { return _bundesLand; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatWVonJahr
		{
			get { return _datWVonJahr; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatWBisJahr
		{
			get { return _datWBisJahr; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatEndElsSend
		{
			get { return _datEndElsSend; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo VonMonat
		{
			get { return _vonMonat; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo BisMonat
		{
			get { return _bisMonat; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsKorrektur
		{
			get { return _isKorrektur; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsKennz39ToSend
		{
			get { return _isKennz39ToSend; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefTransfHead
		{
			get { return _datLiefTransfHead; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefNuDaHead
		{
			get { return _datLiefNuDaHead; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefName
		{
			get { return _datLiefName; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefStrasse
		{
			get { return _datLiefStrasse; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefPlz
		{
			get { return _datLiefPlz; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefOrt
		{
			get { return _datLiefOrt; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefTel
		{
			get { return _datLiefTel; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefEmail
		{
			get { return _datLiefEmail; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatLiefWeb
		{
			get { return _datLiefWeb; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendName
		{
			get { return _datSendName; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendStrasse
		{
			get { return _datSendStrasse; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendPlz
		{
			get { return _datSendPlz; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendOrt
		{
			get { return _datSendOrt; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendTel
		{
			get { return _datSendTel; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendEmail
		{
			get { return _datSendEmail; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DatSendWeb
		{
			get { return _datSendWeb; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Zeitraum
		{
			get { return _zeitraum; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Ident
		{
			get { return _ident; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Status
		{
			get { return _status; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo SendAfterGuid
		{
			get { return _sendAfterGuid; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DateSupplied
		{
			get { return _dateSupplied; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo DateDelivered
		{
			get { return _dateDelivered; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo UserIdAuthor
		{
			get { return _userIdAuthor; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo UserIdSender
		{
			get { return _userIdSender; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Printform
		{
			get { return _printform; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsProducerTest
		{
			get { return _isProducerTest; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsTest
		{
			get { return _isTest; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsRepetition
		{
			get { return _isRepetition; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsCorrection
		{
			get { return _isCorrection; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsToAssignAsSended
		{
			get { return _isToAssignAsSended; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsTransferRefund
		{
			get { return _isTransferRefund; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo IsRecallDebtOrder
		{
			get { return _isRecallDebtOrder; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo TaxType
		{
			get { return _taxType; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Year
		{
			get { return _year; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Code
		{
			get { return _code; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo FedTaxNr
		{
			get { return _fedTaxNr; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo TaxIdentNr
		{
			get { return _taxIdentNr; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Data
		{
			get { return _data; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Result
		{
			get { return _result; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Protocol
		{
			get { return _protocol; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo Employees
		{
			get { return _employees; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo PdfProtocol
		{
			get { return _pdfProtocol; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveText1
		{
			get { return _reserveText1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveText2
		{
			get { return _reserveText2; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveText3
		{
			get { return _reserveText3; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveFlag1
		{
			get { return _reserveFlag1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveInt1
		{
			get { return _reserveInt1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveBlob1
		{
			get { return _reserveBlob1; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveBlob2
		{
			get { return _reserveBlob2; }
		}

		public static Valvavel.Core.Persistence.IFieldInfo ReserveBlob3
		{
			get { return _reserveBlob3; }
		}

        public static System.Collections.Generic.IEnumerable<Valvavel.Core.Persistence.IFieldInfo> All
        {
            get { return _all; }
        }

        private static Valvavel.Core.Persistence.IFieldInfo _guid = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Guid");

        private static Valvavel.Core.Persistence.IFieldInfo _creator = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Creator");

        private static Valvavel.Core.Persistence.IFieldInfo _nameSpace1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "NameSpace1");

        private static Valvavel.Core.Persistence.IFieldInfo _pgmName = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "PgmName");

        private static Valvavel.Core.Persistence.IFieldInfo _pgmId = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "PgmId");

        private static Valvavel.Core.Persistence.IFieldInfo _appTitle = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "AppTitle");

        private static Valvavel.Core.Persistence.IFieldInfo _regPath = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "RegPath");

        private static Valvavel.Core.Persistence.IFieldInfo _testmerker = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Testmerker");

        private static Valvavel.Core.Persistence.IFieldInfo _preview = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Preview");

        private static Valvavel.Core.Persistence.IFieldInfo _transferTicket = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "TransferTicket");

        private static Valvavel.Core.Persistence.IFieldInfo _nutzdatenTicket = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "NutzdatenTicket");

        private static Valvavel.Core.Persistence.IFieldInfo _eStTeleNummer = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "EStTeleNummer");

        private static Valvavel.Core.Persistence.IFieldInfo _firmaId = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FirmaId");

        private static Valvavel.Core.Persistence.IFieldInfo _firma1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Firma1");

        private static Valvavel.Core.Persistence.IFieldInfo _firma2 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Firma2");

        private static Valvavel.Core.Persistence.IFieldInfo _strasse = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Strasse");

        private static Valvavel.Core.Persistence.IFieldInfo _plz = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Plz");

        private static Valvavel.Core.Persistence.IFieldInfo _ort = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Ort");

        private static Valvavel.Core.Persistence.IFieldInfo _tel = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Tel");

        private static Valvavel.Core.Persistence.IFieldInfo _email = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Email");

        private static Valvavel.Core.Persistence.IFieldInfo _web = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Web");

        private static Valvavel.Core.Persistence.IFieldInfo _faName = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaName");

        private static Valvavel.Core.Persistence.IFieldInfo _faStrasse = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaStrasse");

        private static Valvavel.Core.Persistence.IFieldInfo _faPlz = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaPlz");

        private static Valvavel.Core.Persistence.IFieldInfo _faOrt = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaOrt");

        private static Valvavel.Core.Persistence.IFieldInfo _faTel = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaTel");

        private static Valvavel.Core.Persistence.IFieldInfo _faEmail = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaEmail");

        private static Valvavel.Core.Persistence.IFieldInfo _faWeb = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FaWeb");

        private static Valvavel.Core.Persistence.IFieldInfo _steuerNr = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "SteuerNr");

        private static Valvavel.Core.Persistence.IFieldInfo _steuerId = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "SteuerId");

        private static Valvavel.Core.Persistence.IFieldInfo _bundesLand = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "BundesLand");

        private static Valvavel.Core.Persistence.IFieldInfo _datWVonJahr = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatWVonJahr");

        private static Valvavel.Core.Persistence.IFieldInfo _datWBisJahr = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatWBisJahr");

        private static Valvavel.Core.Persistence.IFieldInfo _datEndElsSend = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatEndElsSend");

        private static Valvavel.Core.Persistence.IFieldInfo _vonMonat = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "VonMonat");

        private static Valvavel.Core.Persistence.IFieldInfo _bisMonat = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "BisMonat");

        private static Valvavel.Core.Persistence.IFieldInfo _isKorrektur = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsKorrektur");

        private static Valvavel.Core.Persistence.IFieldInfo _isKennz39ToSend = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsKennz39ToSend");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefTransfHead = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefTransfHead");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefNuDaHead = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefNuDaHead");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefName = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefName");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefStrasse = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefStrasse");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefPlz = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefPlz");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefOrt = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefOrt");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefTel = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefTel");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefEmail = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefEmail");

        private static Valvavel.Core.Persistence.IFieldInfo _datLiefWeb = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatLiefWeb");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendName = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendName");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendStrasse = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendStrasse");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendPlz = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendPlz");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendOrt = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendOrt");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendTel = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendTel");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendEmail = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendEmail");

        private static Valvavel.Core.Persistence.IFieldInfo _datSendWeb = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DatSendWeb");

        private static Valvavel.Core.Persistence.IFieldInfo _zeitraum = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Zeitraum");

        private static Valvavel.Core.Persistence.IFieldInfo _ident = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Ident");

        private static Valvavel.Core.Persistence.IFieldInfo _status = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Status");

        private static Valvavel.Core.Persistence.IFieldInfo _sendAfterGuid = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "SendAfterGuid");

        private static Valvavel.Core.Persistence.IFieldInfo _dateSupplied = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DateSupplied");

        private static Valvavel.Core.Persistence.IFieldInfo _dateDelivered = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "DateDelivered");

        private static Valvavel.Core.Persistence.IFieldInfo _userIdAuthor = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "UserIdAuthor");

        private static Valvavel.Core.Persistence.IFieldInfo _userIdSender = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "UserIdSender");

        private static Valvavel.Core.Persistence.IFieldInfo _printform = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Printform");

        private static Valvavel.Core.Persistence.IFieldInfo _isProducerTest = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsProducerTest");

        private static Valvavel.Core.Persistence.IFieldInfo _isTest = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsTest");

        private static Valvavel.Core.Persistence.IFieldInfo _isRepetition = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsRepetition");

        private static Valvavel.Core.Persistence.IFieldInfo _isCorrection = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsCorrection");

        private static Valvavel.Core.Persistence.IFieldInfo _isToAssignAsSended = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsToAssignAsSended");

        private static Valvavel.Core.Persistence.IFieldInfo _isTransferRefund = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsTransferRefund");

        private static Valvavel.Core.Persistence.IFieldInfo _isRecallDebtOrder = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "IsRecallDebtOrder");

        private static Valvavel.Core.Persistence.IFieldInfo _taxType = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "TaxType");

        private static Valvavel.Core.Persistence.IFieldInfo _year = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Year");

        private static Valvavel.Core.Persistence.IFieldInfo _code = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Code");

        private static Valvavel.Core.Persistence.IFieldInfo _fedTaxNr = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "FedTaxNr");

        private static Valvavel.Core.Persistence.IFieldInfo _taxIdentNr = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "TaxIdentNr");

        private static Valvavel.Core.Persistence.IFieldInfo _data = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Data");

        private static Valvavel.Core.Persistence.IFieldInfo _result = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Result");

        private static Valvavel.Core.Persistence.IFieldInfo _protocol = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Protocol");

        private static Valvavel.Core.Persistence.IFieldInfo _employees = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "Employees");

        private static Valvavel.Core.Persistence.IFieldInfo _pdfProtocol = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "PdfProtocol");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveText1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveText1");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveText2 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveText2");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveText3 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveText3");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveFlag1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveFlag1");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveInt1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveInt1");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveBlob1 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveBlob1");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveBlob2 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveBlob2");

        private static Valvavel.Core.Persistence.IFieldInfo _reserveBlob3 = 
            new Valvavel.Core.Persistence.FieldInfo(typeof(TaxDataQueryEntity), "ReserveBlob3");


        private static Valvavel.Core.Persistence.IFieldInfo[] _all =
new Valvavel.Core.Persistence.IFieldInfo[] { _guid, _creator, _nameSpace1, _pgmName, _pgmId, _appTitle, _regPath, _testmerker, _preview, _transferTicket, _nutzdatenTicket, _eStTeleNummer, _firmaId, _firma1, _firma2, _strasse, _plz, _ort, _tel, _email, _web, _faName, _faStrasse, _faPlz, _faOrt, _faTel, _faEmail, _faWeb, _steuerNr, _steuerId, _bundesLand, _datWVonJahr, _datWBisJahr, _datEndElsSend, _vonMonat, _bisMonat, _isKorrektur, _isKennz39ToSend, _datLiefTransfHead, _datLiefNuDaHead, _datLiefName, _datLiefStrasse, _datLiefPlz, _datLiefOrt, _datLiefTel, _datLiefEmail, _datLiefWeb, _datSendName, _datSendStrasse, _datSendPlz, _datSendOrt, _datSendTel, _datSendEmail, _datSendWeb, _zeitraum, _ident, _status, _sendAfterGuid, _dateSupplied, _dateDelivered, _userIdAuthor, _userIdSender, _printform, _isProducerTest, _isTest, _isRepetition, _isCorrection, _isToAssignAsSended, _isTransferRefund, _isRecallDebtOrder, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _data, _result, _protocol, _employees, _pdfProtocol, _reserveText1, _reserveText2, _reserveText3, _reserveFlag1, _reserveInt1, _reserveBlob1, _reserveBlob2, _reserveBlob3 };
	}

	#endregion

	#region Parameters

	public sealed class Parameters
	{
		private Parameters()
		{
		}

		public static Valvavel.Core.Persistence.IParameterInfo GUID
		{
			get { return _gUID; }
		}

        private static Valvavel.Core.Persistence.IParameterInfo _gUID = 
            new Valvavel.Core.Persistence.ParameterInfo("GUID");
    }

	#endregion

	#region Selects

	public sealed class Selects
	{
		private Selects()
		{
		}

		public static Valvavel.Core.Persistence.ISelectInfo Default
		{
			get { return _default; }
		}

        private static Valvavel.Core.Persistence.ISelectInfo _default = 
            new Valvavel.Core.Persistence.SelectInfo("Default");
	}

	#endregion

	#region Interfaces

	public interface IData : Valvavel.Core.Persistence.IQueryEntityData
	{
		string Guid
		{
			get;
		}
		string Creator
		{
			get;
		}
		string NameSpace1
		{
			get;
		}
		string PgmName
		{
			get;
		}
		string PgmId
		{
			get;
		}
		string AppTitle
		{
			get;
		}
		string RegPath
		{
			get;
		}
		string Testmerker
		{
			get;
		}
		bool? Preview
		{
			get;
		}
		string TransferTicket
		{
			get;
		}
		string NutzdatenTicket
		{
			get;
		}
		string EStTeleNummer
		{
			get;
		}
		string FirmaId
		{
			get;
		}
		string Firma1
		{
			get;
		}
		string Firma2
		{
			get;
		}
		string Strasse
		{
			get;
		}
		string Plz
		{
			get;
		}
		string Ort
		{
			get;
		}
		string Tel
		{
			get;
		}
		string Email
		{
			get;
		}
		string Web
		{
			get;
		}
		string FaName
		{
			get;
		}
		string FaStrasse
		{
			get;
		}
		string FaPlz
		{
			get;
		}
		string FaOrt
		{
			get;
		}
		string FaTel
		{
			get;
		}
		string FaEmail
		{
			get;
		}
		string FaWeb
		{
			get;
		}
		string SteuerNr
		{
			get;
		}
		string SteuerId
		{
			get;
		}
		long? BundesLand
		{
			get;
		}
		System.DateTime? DatWVonJahr
		{
			get;
		}
		System.DateTime? DatWBisJahr
		{
			get;
		}
		System.DateTime? DatEndElsSend
		{
			get;
		}
		long? VonMonat
		{
			get;
		}
		long? BisMonat
		{
			get;
		}
		bool? IsKorrektur
		{
			get;
		}
		bool? IsKennz39ToSend
		{
			get;
		}
		string DatLiefTransfHead
		{
			get;
		}
		string DatLiefNuDaHead
		{
			get;
		}
		string DatLiefName
		{
			get;
		}
		string DatLiefStrasse
		{
			get;
		}
		string DatLiefPlz
		{
			get;
		}
		string DatLiefOrt
		{
			get;
		}
		string DatLiefTel
		{
			get;
		}
		string DatLiefEmail
		{
			get;
		}
		string DatLiefWeb
		{
			get;
		}
		string DatSendName
		{
			get;
		}
		string DatSendStrasse
		{
			get;
		}
		string DatSendPlz
		{
			get;
		}
		string DatSendOrt
		{
			get;
		}
		string DatSendTel
		{
			get;
		}
		string DatSendEmail
		{
			get;
		}
		string DatSendWeb
		{
			get;
		}
		long? Zeitraum
		{
			get;
		}
		string Ident
		{
			get;
		}
		string Status
		{
			get;
		}
		string SendAfterGuid
		{
			get;
		}
		System.DateTime? DateSupplied
		{
			get;
		}
		System.DateTime? DateDelivered
		{
			get;
		}
		string UserIdAuthor
		{
			get;
		}
		string UserIdSender
		{
			get;
		}
		string Printform
		{
			get;
		}
		bool? IsProducerTest
		{
			get;
		}
		bool? IsTest
		{
			get;
		}
		bool? IsRepetition
		{
			get;
		}
		bool? IsCorrection
		{
			get;
		}
		bool? IsToAssignAsSended
		{
			get;
		}
		bool? IsTransferRefund
		{
			get;
		}
		bool? IsRecallDebtOrder
		{
			get;
		}
		string TaxType
		{
			get;
		}
		long? Year
		{
			get;
		}
		long? Code
		{
			get;
		}
		string FedTaxNr
		{
			get;
		}
		string TaxIdentNr
		{
			get;
		}
		byte[] Data
		{
			get;
		}
		byte[] Result
		{
			get;
		}
		byte[] Protocol
		{
			get;
		}
		byte[] Employees
		{
			get;
		}
		byte[] PdfProtocol
		{
			get;
		}
		string ReserveText1
		{
			get;
		}
		string ReserveText2
		{
			get;
		}
		string ReserveText3
		{
			get;
		}
		bool ReserveFlag1
		{
			get;
		}
		int? ReserveInt1
		{
			get;
		}
		byte[] ReserveBlob1
		{
			get;
		}
		byte[] ReserveBlob2
		{
			get;
		}
		byte[] ReserveBlob3
		{
			get;
		}
	}

	#endregion

   #region Loading methods

   public static TaxDataQueryEntity LoadEntityDefault(string gUID)
   {
       Valvavel.Core.Persistence.ISqlParameterCollection parameters =
         new Valvavel.Core.Persistence.SqlParameterCollection();

       parameters.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataQueryEntity.Parameters.GUID, gUID));

       return new Valvavel.Core.Persistence.QueryEntityAccessor<TaxDataQueryEntity>().LoadEntity(
         parameters, 
         TaxDataQueryEntity.Selects.Default);
   }

   public static System.Collections.Generic.IList<TaxDataQueryEntity> LoadEntitiesDefault(string gUID)
   {
       Valvavel.Core.Persistence.ISqlParameterCollection parameters =
         new Valvavel.Core.Persistence.SqlParameterCollection();

       parameters.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataQueryEntity.Parameters.GUID, gUID));

       return new Valvavel.Core.Persistence.QueryEntityAccessor<TaxDataQueryEntity>().LoadEntities(
         parameters, 
         TaxDataQueryEntity.Selects.Default);
   }

    #endregion
  }
}
