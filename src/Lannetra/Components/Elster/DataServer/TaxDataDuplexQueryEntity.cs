namespace Lannetra.Components.Elster.DataServer
{
    using System;
	using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using Lannetra.Components.ElsterObjects;
    using Valvavel.Core.Persistence;
	
	/// <remarks>
	/// Query entity class <c>TaxDataDuplexQueryEntity</c>.
	/// </remarks>
	[GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class TaxDataDuplexQueryEntity: IQueryEntity, IQueryEntityDataHandler
	{
		#region Static helpers

		/// <remarks>
		/// Lädt alle Attribute des Datensatzes einer Steuererklärung mit den entsprechenden Parameter-Werten aus einem alternativ wählbaren Herkunftssystem.
        /// 2021-12-01: Neuer FediTaxNr-Paramter wurde wegen diverser Prüfungen hier zugefügt!
		/// </remarks>
		public static TaxDataDuplexQueryEntity LoadEntitySelectDuplex(String tAXTYPE, String yEAR, String cODE, String fEDTAXNR)
		{
			ISqlParameterCollection arguments = new SqlParameterCollection();
			arguments.Add(new SqlParameter(Parameters.TAXTYPE, tAXTYPE));
			arguments.Add(new SqlParameter(Parameters.YEAR, yEAR));
			arguments.Add(new SqlParameter(Parameters.CODE, cODE));
			arguments.Add(new SqlParameter(Parameters.FEDTAXNR, fEDTAXNR));

			return new QueryEntityAccessor<TaxDataDuplexQueryEntity>().LoadEntity(arguments, Selects.SelectDuplex);
		}

		/// <remarks>
		/// Lädt alle Attribute der Datensätze mit den entsprechenden Parameter-Werten aus einem alternativ wählbaren Herkunftssystem.
        /// 2021-12-01: Neuer FediTaxNr-Paramter wurde wegen diverser Prüfungen hier zugefügt!
		/// </remarks>
		public static IList<TaxDataDuplexQueryEntity> LoadEntitiesSelectDuplex(String tAXTYPE, String yEAR, String cODE, String fEDTAXNR)
		{
			ISqlParameterCollection arguments = new SqlParameterCollection();
			arguments.Add(new SqlParameter(Parameters.TAXTYPE, tAXTYPE));
			arguments.Add(new SqlParameter(Parameters.YEAR, yEAR));
			arguments.Add(new SqlParameter(Parameters.CODE, cODE));
			arguments.Add(new SqlParameter(Parameters.FEDTAXNR, fEDTAXNR));

			return new QueryEntityAccessor<TaxDataDuplexQueryEntity>().LoadEntities(arguments, Selects.SelectDuplex);
		}

		#endregion
		#region Instance implementation

		private IData _data;
		private IEntityContext _context;

        /// <summary>Initialisiert eine neue Instanz der Klasse <see cref="TaxDataDuplexQueryEntity"/>.</summary>
		private TaxDataDuplexQueryEntity(): this(null)
		{
		}

        /// <summary>Initialisiert eine neue Instanz der Klasse <see cref="TaxDataDuplexQueryEntity"/>.</summary>
        /// <param name="context">Kontext in dem die neue Klasseninstanz arbeiten soll.</param>
		private TaxDataDuplexQueryEntity(IEntityContext context)
		{
			_context = context;
        }

        IQueryEntityData IQueryEntityDataHandler.Data
		{
			get { return _data; }
			set { _data = (IData)value; }
		}
		
		IEntityContext IQueryEntity.Context
		{
			get { return _context; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Guid</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Guid
		{
			get { return _data.Guid; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Creator</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Creator
		{
			get { return _data.Creator; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>NameSpace1</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String NameSpace1
		{
			get { return _data.NameSpace1; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>PgmName</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String PgmName
		{
			get { return _data.PgmName; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>PgmId</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String PgmId
		{
			get { return _data.PgmId; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>AppTitle</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String AppTitle
		{
			get { return _data.AppTitle; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>RegPath</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String RegPath
		{
			get { return _data.RegPath; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Testmerker</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Testmerker
		{
			get { return _data.Testmerker; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Preview</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> Preview
		{
			get { return _data.Preview; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>TransferTicket</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String TransferTicket
		{
			get { return _data.TransferTicket; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>NutzdatenTicket</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String NutzdatenTicket
		{
			get { return _data.NutzdatenTicket; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>EStTeleNummer</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String EStTeleNummer
		{
			get { return _data.EStTeleNummer; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FirmaId</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FirmaId
		{
			get { return _data.FirmaId; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Firma1</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Firma1
		{
			get { return _data.Firma1; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Firma2</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Firma2
		{
			get { return _data.Firma2; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Strasse</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Strasse
		{
			get { return _data.Strasse; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Plz</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Plz
		{
			get { return _data.Plz; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Ort</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Ort
		{
			get { return _data.Ort; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Tel</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Tel
		{
			get { return _data.Tel; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Email</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Email
		{
			get { return _data.Email; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Web</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Web
		{
			get { return _data.Web; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaName</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaName
		{
			get { return _data.FaName; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaStrasse</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaStrasse
		{
			get { return _data.FaStrasse; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaPlz</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaPlz
		{
			get { return _data.FaPlz; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaOrt</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaOrt
		{
			get { return _data.FaOrt; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaTel</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaTel
		{
			get { return _data.FaTel; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaEmail</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaEmail
		{
			get { return _data.FaEmail; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>FaWeb</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String FaWeb
		{
			get { return _data.FaWeb; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>SteuerNr</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String SteuerNr
		{
			get { return _data.SteuerNr; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>SteuerId</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String SteuerId
		{
			get { return _data.SteuerId; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>BundesLand</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> BundesLand
		{
			get { return _data.BundesLand; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatWVonJahr</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DatWVonJahr
		{
			get { return _data.DatWVonJahr; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatWBisJahr</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DatWBisJahr
		{
			get { return _data.DatWBisJahr; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatEndElsSend</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DatEndElsSend
		{
			get { return _data.DatEndElsSend; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>VonMonat</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> VonMonat
		{
			get { return _data.VonMonat; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>BisMonat</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> BisMonat
		{
			get { return _data.BisMonat; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsKorrektur</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsKorrektur
		{
			get { return _data.IsKorrektur; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsKennz39ToSend</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsKennz39ToSend
		{
			get { return _data.IsKennz39ToSend; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefTransfHead</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefTransfHead
		{
			get { return _data.DatLiefTransfHead; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefNuDaHead</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefNuDaHead
		{
			get { return _data.DatLiefNuDaHead; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefName</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefName
		{
			get { return _data.DatLiefName; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefStrasse</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefStrasse
		{
			get { return _data.DatLiefStrasse; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefPlz</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefPlz
		{
			get { return _data.DatLiefPlz; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefOrt</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefOrt
		{
			get { return _data.DatLiefOrt; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefTel</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefTel
		{
			get { return _data.DatLiefTel; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefEmail</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefEmail
		{
			get { return _data.DatLiefEmail; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatLiefWeb</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatLiefWeb
		{
			get { return _data.DatLiefWeb; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendName</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendName
		{
			get { return _data.DatSendName; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendStrasse</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendStrasse
		{
			get { return _data.DatSendStrasse; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendPlz</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendPlz
		{
			get { return _data.DatSendPlz; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendOrt</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendOrt
		{
			get { return _data.DatSendOrt; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendTel</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendTel
		{
			get { return _data.DatSendTel; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendEmail</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendEmail
		{
			get { return _data.DatSendEmail; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DatSendWeb</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String DatSendWeb
		{
			get { return _data.DatSendWeb; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Zeitraum</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> Zeitraum
		{
			get { return _data.Zeitraum; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Ident</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Ident
		{
			get { return _data.Ident; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Status</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Status
		{
			get { return _data.Status; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>SendAfterGuid</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String SendAfterGuid
		{
			get { return _data.SendAfterGuid; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DateSupplied</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DateSupplied
		{
			get { return _data.DateSupplied; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DateDelivered</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DateDelivered
		{
			get { return _data.DateDelivered; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>DateElstam</c>
		/// <c>
		/// Übergabezeitpunkt an ELSTAM, falls null wird angenommen, dass Übergabe erfolgreich war. (seit 2022)
		/// </c>
		/// </remarks>
		public  Nullable<DateTime> DateElstam
		{
			get { return _data.DateElstam; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>UserIdAuthor</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String UserIdAuthor
		{
			get { return _data.UserIdAuthor; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>UserIdSender</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String UserIdSender
		{
			get { return _data.UserIdSender; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Materialnummer</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String Materialnummer
		{
			get { return _data.Materialnummer; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsProducerTest</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsProducerTest
		{
			get { return _data.IsProducerTest; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsTest</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsTest
		{
			get { return _data.IsTest; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsRepetition</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsRepetition
		{
			get { return _data.IsRepetition; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsCorrection</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsCorrection
		{
			get { return _data.IsCorrection; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsToAssignAsSended</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsToAssignAsSended
		{
			get { return _data.IsToAssignAsSended; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsTransferRefund</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsTransferRefund
		{
			get { return _data.IsTransferRefund; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>IsRecallDebtOrder</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Boolean> IsRecallDebtOrder
		{
			get { return _data.IsRecallDebtOrder; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>TaxType</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  String TaxType
		{
			get { return _data.TaxType; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Year</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> Year
		{
			get { return _data.Year; }
		}
		
		/// <remarks>
		/// Feldbeschreibung <c>Code</c>
		/// <c>
		/// [DB]
		/// </c>
		/// </remarks>
		public  Nullable<Int64> Code
		{
			get { return _data.Code; }
		}
		
		#endregion
		#region Schemadescription

		/// <remarks>
		/// Schemaklasse <c>TaxDataDuplexQueryEntity.Fields</c>.
		/// </remarks>
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _guid = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Guid");
			private static IFieldInfo _creator = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Creator");
			private static IFieldInfo _nameSpace1 = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "NameSpace1");
			private static IFieldInfo _pgmName = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "PgmName");
			private static IFieldInfo _pgmId = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "PgmId");
			private static IFieldInfo _appTitle = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "AppTitle");
			private static IFieldInfo _regPath = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "RegPath");
			private static IFieldInfo _testmerker = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Testmerker");
			private static IFieldInfo _preview = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Preview");
			private static IFieldInfo _transferTicket = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "TransferTicket");
			private static IFieldInfo _nutzdatenTicket = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "NutzdatenTicket");
			private static IFieldInfo _eStTeleNummer = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "EStTeleNummer");
			private static IFieldInfo _firmaId = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FirmaId");
			private static IFieldInfo _firma1 = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Firma1");
			private static IFieldInfo _firma2 = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Firma2");
			private static IFieldInfo _strasse = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Strasse");
			private static IFieldInfo _plz = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Plz");
			private static IFieldInfo _ort = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Ort");
			private static IFieldInfo _tel = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Tel");
			private static IFieldInfo _email = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Email");
			private static IFieldInfo _web = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Web");
			private static IFieldInfo _faName = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaName");
			private static IFieldInfo _faStrasse = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaStrasse");
			private static IFieldInfo _faPlz = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaPlz");
			private static IFieldInfo _faOrt = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaOrt");
			private static IFieldInfo _faTel = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaTel");
			private static IFieldInfo _faEmail = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaEmail");
			private static IFieldInfo _faWeb = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "FaWeb");
			private static IFieldInfo _steuerNr = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "SteuerNr");
			private static IFieldInfo _steuerId = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "SteuerId");
			private static IFieldInfo _bundesLand = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "BundesLand");
			private static IFieldInfo _datWVonJahr = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatWVonJahr");
			private static IFieldInfo _datWBisJahr = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatWBisJahr");
			private static IFieldInfo _datEndElsSend = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatEndElsSend");
			private static IFieldInfo _vonMonat = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "VonMonat");
			private static IFieldInfo _bisMonat = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "BisMonat");
			private static IFieldInfo _isKorrektur = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsKorrektur");
			private static IFieldInfo _isKennz39ToSend = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsKennz39ToSend");
			private static IFieldInfo _datLiefTransfHead = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefTransfHead");
			private static IFieldInfo _datLiefNuDaHead = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefNuDaHead");
			private static IFieldInfo _datLiefName = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefName");
			private static IFieldInfo _datLiefStrasse = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefStrasse");
			private static IFieldInfo _datLiefPlz = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefPlz");
			private static IFieldInfo _datLiefOrt = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefOrt");
			private static IFieldInfo _datLiefTel = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefTel");
			private static IFieldInfo _datLiefEmail = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefEmail");
			private static IFieldInfo _datLiefWeb = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatLiefWeb");
			private static IFieldInfo _datSendName = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendName");
			private static IFieldInfo _datSendStrasse = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendStrasse");
			private static IFieldInfo _datSendPlz = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendPlz");
			private static IFieldInfo _datSendOrt = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendOrt");
			private static IFieldInfo _datSendTel = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendTel");
			private static IFieldInfo _datSendEmail = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendEmail");
			private static IFieldInfo _datSendWeb = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DatSendWeb");
			private static IFieldInfo _zeitraum = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Zeitraum");
			private static IFieldInfo _ident = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Ident");
			private static IFieldInfo _status = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Status");
			private static IFieldInfo _sendAfterGuid = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "SendAfterGuid");
			private static IFieldInfo _dateSupplied = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DateSupplied");
			private static IFieldInfo _dateDelivered = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DateDelivered");
			private static IFieldInfo _dateElstam = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "DateElstam");
			private static IFieldInfo _userIdAuthor = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "UserIdAuthor");
			private static IFieldInfo _userIdSender = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "UserIdSender");
			private static IFieldInfo _materialnummer = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Materialnummer");
			private static IFieldInfo _isProducerTest = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsProducerTest");
			private static IFieldInfo _isTest = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsTest");
			private static IFieldInfo _isRepetition = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsRepetition");
			private static IFieldInfo _isCorrection = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsCorrection");
			private static IFieldInfo _isToAssignAsSended = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsToAssignAsSended");
			private static IFieldInfo _isTransferRefund = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsTransferRefund");
			private static IFieldInfo _isRecallDebtOrder = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "IsRecallDebtOrder");
			private static IFieldInfo _taxType = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "TaxType");
			private static IFieldInfo _year = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Year");
			private static IFieldInfo _code = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Code");
			private static IFieldInfo[] _all = new IFieldInfo[]
			{
				_guid, _creator, _nameSpace1, _pgmName, _pgmId, _appTitle, _regPath, _testmerker, 
				_preview, _transferTicket, _nutzdatenTicket, _eStTeleNummer, _firmaId, _firma1
				, _firma2, _strasse, _plz, _ort, _tel, _email
				, _web, _faName, _faStrasse, _faPlz, _faOrt, _faTel
				, _faEmail, _faWeb, _steuerNr, _steuerId, _bundesLand, _datWVonJahr
				, _datWBisJahr, _datEndElsSend, _vonMonat, _bisMonat, _isKorrektur, _isKennz39ToSend
				, _datLiefTransfHead, _datLiefNuDaHead, _datLiefName, _datLiefStrasse, _datLiefPlz, _datLiefOrt
				, _datLiefTel, _datLiefEmail, _datLiefWeb, _datSendName, _datSendStrasse, _datSendPlz
				, _datSendOrt, _datSendTel, _datSendEmail, _datSendWeb, _zeitraum, _ident
				, _status, _sendAfterGuid, _dateSupplied, _dateDelivered, _dateElstam, _userIdAuthor
				, _userIdSender, _materialnummer, _isProducerTest, _isTest, _isRepetition, _isCorrection
				, _isToAssignAsSended, _isTransferRefund, _isRecallDebtOrder, _taxType, _year, _code
			};

			/// <remarks>
			/// Feldinformation für Feld <c>Guid</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Guid
			{
				get { return _guid; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Creator</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Creator
			{
				get { return _creator; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>NameSpace1</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo NameSpace1
			{
				get { return _nameSpace1; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>PgmName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo PgmName
			{
				get { return _pgmName; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>PgmId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo PgmId
			{
				get { return _pgmId; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>AppTitle</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo AppTitle
			{
				get { return _appTitle; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>RegPath</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo RegPath
			{
				get { return _regPath; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Testmerker</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Testmerker
			{
				get { return _testmerker; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Preview</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Preview
			{
				get { return _preview; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>TransferTicket</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo TransferTicket
			{
				get { return _transferTicket; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>NutzdatenTicket</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo NutzdatenTicket
			{
				get { return _nutzdatenTicket; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>EStTeleNummer</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo EStTeleNummer
			{
				get { return _eStTeleNummer; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FirmaId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FirmaId
			{
				get { return _firmaId; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Firma1</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Firma1
			{
				get { return _firma1; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Firma2</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Firma2
			{
				get { return _firma2; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Strasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Strasse
			{
				get { return _strasse; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Plz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Plz
			{
				get { return _plz; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Ort</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Ort
			{
				get { return _ort; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Tel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Tel
			{
				get { return _tel; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Email</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Email
			{
				get { return _email; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Web</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Web
			{
				get { return _web; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaName
			{
				get { return _faName; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaStrasse
			{
				get { return _faStrasse; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaPlz
			{
				get { return _faPlz; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaOrt
			{
				get { return _faOrt; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaTel
			{
				get { return _faTel; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaEmail
			{
				get { return _faEmail; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>FaWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo FaWeb
			{
				get { return _faWeb; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>SteuerNr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo SteuerNr
			{
				get { return _steuerNr; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>SteuerId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo SteuerId
			{
				get { return _steuerId; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>BundesLand</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo BundesLand
			{
				get { return _bundesLand; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatWVonJahr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatWVonJahr
			{
				get { return _datWVonJahr; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatWBisJahr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatWBisJahr
			{
				get { return _datWBisJahr; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatEndElsSend</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatEndElsSend
			{
				get { return _datEndElsSend; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>VonMonat</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo VonMonat
			{
				get { return _vonMonat; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>BisMonat</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo BisMonat
			{
				get { return _bisMonat; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsKorrektur</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsKorrektur
			{
				get { return _isKorrektur; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsKennz39ToSend</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsKennz39ToSend
			{
				get { return _isKennz39ToSend; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefTransfHead</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefTransfHead
			{
				get { return _datLiefTransfHead; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefNuDaHead</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefNuDaHead
			{
				get { return _datLiefNuDaHead; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefName
			{
				get { return _datLiefName; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefStrasse
			{
				get { return _datLiefStrasse; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefPlz
			{
				get { return _datLiefPlz; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefOrt
			{
				get { return _datLiefOrt; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefTel
			{
				get { return _datLiefTel; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefEmail
			{
				get { return _datLiefEmail; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatLiefWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatLiefWeb
			{
				get { return _datLiefWeb; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendName
			{
				get { return _datSendName; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendStrasse
			{
				get { return _datSendStrasse; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendPlz
			{
				get { return _datSendPlz; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendOrt
			{
				get { return _datSendOrt; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendTel
			{
				get { return _datSendTel; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendEmail
			{
				get { return _datSendEmail; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DatSendWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DatSendWeb
			{
				get { return _datSendWeb; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Zeitraum</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Zeitraum
			{
				get { return _zeitraum; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Ident</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Ident
			{
				get { return _ident; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Status</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Status
			{
				get { return _status; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>SendAfterGuid</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo SendAfterGuid
			{
				get { return _sendAfterGuid; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DateSupplied</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DateSupplied
			{
				get { return _dateSupplied; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DateDelivered</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo DateDelivered
			{
				get { return _dateDelivered; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>DateElstam</c>
			/// <c>
			/// Übergabezeitpunkt an ELSTAM, falls null wird angenommen, dass Übergabe erfolgreich war. (seit 2022)
			/// </c>
			/// </remarks>
			public static IFieldInfo DateElstam
			{
				get { return _dateElstam; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>UserIdAuthor</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo UserIdAuthor
			{
				get { return _userIdAuthor; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>UserIdSender</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo UserIdSender
			{
				get { return _userIdSender; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Materialnummer</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Materialnummer
			{
				get { return _materialnummer; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsProducerTest</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsProducerTest
			{
				get { return _isProducerTest; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsTest</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsTest
			{
				get { return _isTest; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsRepetition</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsRepetition
			{
				get { return _isRepetition; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsCorrection</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsCorrection
			{
				get { return _isCorrection; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsToAssignAsSended</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsToAssignAsSended
			{
				get { return _isToAssignAsSended; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsTransferRefund</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsTransferRefund
			{
				get { return _isTransferRefund; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>IsRecallDebtOrder</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo IsRecallDebtOrder
			{
				get { return _isRecallDebtOrder; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>TaxType</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo TaxType
			{
				get { return _taxType; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Year</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Year
			{
				get { return _year; }
			}

			/// <remarks>
			/// Feldinformation für Feld <c>Code</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			public static IFieldInfo Code
			{
				get { return _code; }
			}

			public static IEnumerable<IFieldInfo> All
			{
				get { return _all; }
			}
		}

		/// <remarks>
		/// Schemaklasse <c>TaxDataDuplexQueryEntity.Parameters</c>.
		/// </remarks>
		public sealed class Parameters
		{
			private Parameters()
			{
			}

			private static IParameterInfo _tAXTYPE = new ParameterInfo("TAXTYPE");
			private static IParameterInfo _yEAR = new ParameterInfo("YEAR");
			private static IParameterInfo _cODE = new ParameterInfo("CODE");
			private static IParameterInfo _fEDTAXNR = new ParameterInfo("FEDTAXNR");

			public static IParameterInfo TAXTYPE
			{
				get { return _tAXTYPE; }
			}

			public static IParameterInfo YEAR
			{
				get { return _yEAR; }
			}

			public static IParameterInfo CODE
			{
				get { return _cODE; }
			}

			public static IParameterInfo FEDTAXNR
			{
				get { return _fEDTAXNR; }
			}
		}

		/// <remarks>
		/// Schemaklasse <c>TaxDataDuplexQueryEntity.Selects</c>.
		/// </remarks>
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static ISelectInfo _selectDuplex = new SelectInfo("SelectDuplex");

			/// <remarks>
			/// Abgleich Herkunftssysteme des FA-Ident
            /// 2021-12-01 um FA-Steuernummer erweitert!
			/// </remarks>
			public static ISelectInfo SelectDuplex
			{
				get { return _selectDuplex; }
			}
		}

		/// <remarks>
		/// Schnittstellenbeschreibung <c>TaxDataDuplexQueryEntity.IData</c>.
		/// </remarks>
		public interface IData: Valvavel.Core.Persistence.IQueryEntityData
		{
			#region Members

			/// <remarks>
			/// Feldbeschreibung <c>Guid</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Guid
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Creator</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Creator
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>NameSpace1</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String NameSpace1
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>PgmName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String PgmName
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>PgmId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String PgmId
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>AppTitle</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String AppTitle
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>RegPath</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String RegPath
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Testmerker</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Testmerker
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Preview</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> Preview
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>TransferTicket</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String TransferTicket
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>NutzdatenTicket</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String NutzdatenTicket
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>EStTeleNummer</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String EStTeleNummer
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FirmaId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FirmaId
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Firma1</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Firma1
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Firma2</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Firma2
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Strasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Strasse
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Plz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Plz
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Ort</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Ort
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Tel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Tel
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Email</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Email
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Web</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Web
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaName
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaStrasse
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaPlz
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaOrt
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaTel
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaEmail
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>FaWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String FaWeb
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>SteuerNr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String SteuerNr
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>SteuerId</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String SteuerId
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>BundesLand</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> BundesLand
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatWVonJahr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<DateTime> DatWVonJahr
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatWBisJahr</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<DateTime> DatWBisJahr
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatEndElsSend</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<DateTime> DatEndElsSend
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>VonMonat</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> VonMonat
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>BisMonat</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> BisMonat
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsKorrektur</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsKorrektur
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsKennz39ToSend</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsKennz39ToSend
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefTransfHead</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefTransfHead
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefNuDaHead</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefNuDaHead
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefName
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefStrasse
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefPlz
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefOrt
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefTel
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefEmail
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatLiefWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatLiefWeb
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendName</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendName
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendStrasse</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendStrasse
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendPlz</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendPlz
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendOrt</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendOrt
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendTel</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendTel
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendEmail</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendEmail
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DatSendWeb</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String DatSendWeb
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Zeitraum</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> Zeitraum
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Ident</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Ident
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Status</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Status
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>SendAfterGuid</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String SendAfterGuid
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DateSupplied</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<DateTime> DateSupplied
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DateDelivered</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<DateTime> DateDelivered
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>DateElstam</c>
			/// <c>
			/// Übergabezeitpunkt an ELSTAM, falls null wird angenommen, dass Übergabe erfolgreich war. (seit 2022)
			/// </c>
			/// </remarks>
			Nullable<DateTime> DateElstam
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>UserIdAuthor</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String UserIdAuthor
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>UserIdSender</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String UserIdSender
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Materialnummer</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String Materialnummer
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsProducerTest</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsProducerTest
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsTest</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsTest
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsRepetition</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsRepetition
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsCorrection</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsCorrection
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsToAssignAsSended</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsToAssignAsSended
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsTransferRefund</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsTransferRefund
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>IsRecallDebtOrder</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Boolean> IsRecallDebtOrder
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>TaxType</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			String TaxType
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Year</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> Year
			{
				get;
			}
			
			/// <remarks>
			/// Feldbeschreibung <c>Code</c>
			/// <c>
			/// [DB]
			/// </c>
			/// </remarks>
			Nullable<Int64> Code
			{
				get;
			}
			
			#endregion
		}

		#endregion
	}
}
