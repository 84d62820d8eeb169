using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Security.Cryptography;
using Valvavel.Core.Persistence.Runtime;
using Valvavel.Core.Persistence;

namespace Lannetra.Components.Elster.DataServer
{
    /// <summary>
    /// Represents a single Entity.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class TaxDataEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
    {
        /// <summary>
        /// Holds every field value. All field properties and Handle go through it, so any access
        /// before Data is assigned throws NullReferenceException.
        /// </summary>
        private IData _data;
        private IEntityContext _context;

        /// <summary>
        /// This constructor is private, so only code inside this type or reflection can create an
        /// instance. It chains to the context constructor with a null context.
        /// </summary>
        private TaxDataEntity()
          : this((IEntityContext)null)
        {
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is the repository, the caller is responsible for disposing.")]
        private TaxDataEntity(IEntityContext context)
        {
            // The context may be null when the parameterless constructor is used. It is stored
            // unchanged and later handed to the manager lookup as is.
            _context = context;
        }

        #region IEntityData Members

        /// <summary>
        /// This is an explicit interface implementation, so Data is reachable only through an
        /// IEntityDataHandler reference, not on TaxDataEntity itself.
        /// </summary>
        IEntityData IEntityDataHandler.Data
        {
            get { return _data; }
            // The cast throws InvalidCastException for any IEntityData that does not implement
            // TaxDataEntity.IData. Assigning null passes the cast and leaves the entity without
            // data.
            set { _data = (IData)value; }
        }

        #endregion

        #region IEntity Members

        /// <summary>
        /// The context is exposed only through IEntity and cannot be replaced after construction.
        /// </summary>
        IEntityContext IEntity.Context
        {
            get { return _context; }
        }

        #endregion

        #region IEntityHandleProvider Members

        /// <summary>
        /// Gets the entities handle.
        /// </summary>
        /// <returns>
        /// The handle value of the entity.
        /// </returns>
        public IEntityHandle Handle
        {
            // The handle is not stored on the entity. It is read from the current data object, so
            // it follows whatever data was last assigned.
            get { return _data.Handle; }
        }

        #endregion

        /// <summary>
        /// Persistent field property for field 'Guid'
        /// </summary>
        public String Guid
        {
            // Every field property is a direct pass-through to the data object. The entity does no
            // validation or conversion, so null, empty or out-of-range values are stored exactly
            // as given.
            get { return _data.Guid; }
            set { _data.Guid = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Version'
        /// </summary>
        public String Version
        {
            get { return _data.Version; }
            set { _data.Version = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Creator'
        /// </summary>
        public String Creator
        {
            get { return _data.Creator; }
            set { _data.Creator = value; }
        }

        /// <summary>
        /// Persistent field property for field 'NameSpace1'
        /// </summary>
        public String NameSpace1
        {
            get { return _data.NameSpace1; }
            set { _data.NameSpace1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'PgmName'
        /// </summary>
        public String PgmName
        {
            get { return _data.PgmName; }
            set { _data.PgmName = value; }
        }

        /// <summary>
        /// Persistent field property for field 'PgmId'
        /// </summary>
        public String PgmId
        {
            get { return _data.PgmId; }
            set { _data.PgmId = value; }
        }

        /// <summary>
        /// Persistent field property for field 'AppTitle'
        /// </summary>
        public String AppTitle
        {
            get { return _data.AppTitle; }
            set { _data.AppTitle = value; }
        }

        /// <summary>
        /// Persistent field property for field 'RegPath'
        /// </summary>
        public String RegPath
        {
            get { return _data.RegPath; }
            set { _data.RegPath = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Testmerker'
        /// </summary>
        public String Testmerker
        {
            get { return _data.Testmerker; }
            set { _data.Testmerker = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Preview'
        /// </summary>
        public Boolean? Preview
        {
            // Boolean fields are nullable, so a record can hold true, false or no value. The reset
            // method for this field stores false, not null.
            get { return _data.Preview; }
            set { _data.Preview = value; }
        }

        /// <summary>
        /// Persistent field property for field 'TransferTicket'
        /// </summary>
        public String TransferTicket
        {
            get { return _data.TransferTicket; }
            set { _data.TransferTicket = value; }
        }

        /// <summary>
        /// Persistent field property for field 'NutzdatenTicket'
        /// </summary>
        public String NutzdatenTicket
        {
            get { return _data.NutzdatenTicket; }
            set { _data.NutzdatenTicket = value; }
        }

        /// <summary>
        /// Persistent field property for field 'EStTeleNummer'
        /// </summary>
        public String EStTeleNummer
        {
            get { return _data.EStTeleNummer; }
            set { _data.EStTeleNummer = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FirmaId'
        /// </summary>
        public String FirmaId
        {
            get { return _data.FirmaId; }
            set { _data.FirmaId = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Firma1'
        /// </summary>
        public String Firma1
        {
            get { return _data.Firma1; }
            set { _data.Firma1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Firma2'
        /// </summary>
        public String Firma2
        {
            get { return _data.Firma2; }
            set { _data.Firma2 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Strasse'
        /// </summary>
        public String Strasse
        {
            get { return _data.Strasse; }
            set { _data.Strasse = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Plz'
        /// </summary>
        public String Plz
        {
            get { return _data.Plz; }
            set { _data.Plz = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Ort'
        /// </summary>
        public String Ort
        {
            get { return _data.Ort; }
            set { _data.Ort = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Tel'
        /// </summary>
        public String Tel
        {
            get { return _data.Tel; }
            set { _data.Tel = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Email'
        /// </summary>
        public String Email
        {
            get { return _data.Email; }
            set { _data.Email = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Web'
        /// </summary>
        public String Web
        {
            get { return _data.Web; }
            set { _data.Web = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaName'
        /// </summary>
        public String FaName
        {
            get { return _data.FaName; }
            set { _data.FaName = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaStrasse'
        /// </summary>
        public String FaStrasse
        {
            get { return _data.FaStrasse; }
            set { _data.FaStrasse = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaPlz'
        /// </summary>
        public String FaPlz
        {
            get { return _data.FaPlz; }
            set { _data.FaPlz = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaOrt'
        /// </summary>
        public String FaOrt
        {
            get { return _data.FaOrt; }
            set { _data.FaOrt = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaTel'
        /// </summary>
        public String FaTel
        {
            get { return _data.FaTel; }
            set { _data.FaTel = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaEmail'
        /// </summary>
        public String FaEmail
        {
            get { return _data.FaEmail; }
            set { _data.FaEmail = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FaWeb'
        /// </summary>
        public String FaWeb
        {
            get { return _data.FaWeb; }
            set { _data.FaWeb = value; }
        }

        /// <summary>
        /// Persistent field property for field 'SteuerNr'
        /// </summary>
        public String SteuerNr
        {
            get { return _data.SteuerNr; }
            set { _data.SteuerNr = value; }
        }

        /// <summary>
        /// Persistent field property for field 'SteuerId'
        /// </summary>
        public String SteuerId
        {
            get { return _data.SteuerId; }
            set { _data.SteuerId = value; }
        }

        /// <summary>
        /// Persistent field property for field 'BundesLand'
        /// </summary>
        public Int64? BundesLand
        {
            // Integer fields use Int64? so stored values map without narrowing. Null stays
            // distinct from the 0 written by the reset method.
            get { return _data.BundesLand; }
            set { _data.BundesLand = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatWVonJahr'
        /// </summary>
        public DateTime? DatWVonJahr
        {
            // Date fields are nullable. Resetting one writes new DateTime(), which is
            // DateTime.MinValue and not null, so code that checks HasValue treats a reset date as
            // set.
            get { return _data.DatWVonJahr; }
            set { _data.DatWVonJahr = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatWBisJahr'
        /// </summary>
        public DateTime? DatWBisJahr
        {
            get { return _data.DatWBisJahr; }
            set { _data.DatWBisJahr = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatEndElsSend'
        /// </summary>
        public DateTime? DatEndElsSend
        {
            get { return _data.DatEndElsSend; }
            set { _data.DatEndElsSend = value; }
        }

        /// <summary>
        /// Persistent field property for field 'VonMonat'
        /// </summary>
        public Int64? VonMonat
        {
            // VonMonat and BisMonat are plain Int64? values. Nothing here checks their range or
            // that the start is not after the end.
            get { return _data.VonMonat; }
            set { _data.VonMonat = value; }
        }

        /// <summary>
        /// Persistent field property for field 'BisMonat'
        /// </summary>
        public Int64? BisMonat
        {
            get { return _data.BisMonat; }
            set { _data.BisMonat = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsKorrektur'
        /// </summary>
        public Boolean? IsKorrektur
        {
            get { return _data.IsKorrektur; }
            set { _data.IsKorrektur = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsKennz39ToSend'
        /// </summary>
        public Boolean? IsKennz39ToSend
        {
            get { return _data.IsKennz39ToSend; }
            set { _data.IsKennz39ToSend = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefTransfHead'
        /// </summary>
        public String DatLiefTransfHead
        {
            get { return _data.DatLiefTransfHead; }
            set { _data.DatLiefTransfHead = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefNuDaHead'
        /// </summary>
        public String DatLiefNuDaHead
        {
            get { return _data.DatLiefNuDaHead; }
            set { _data.DatLiefNuDaHead = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefName'
        /// </summary>
        public String DatLiefName
        {
            get { return _data.DatLiefName; }
            set { _data.DatLiefName = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefStrasse'
        /// </summary>
        public String DatLiefStrasse
        {
            get { return _data.DatLiefStrasse; }
            set { _data.DatLiefStrasse = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefPlz'
        /// </summary>
        public String DatLiefPlz
        {
            get { return _data.DatLiefPlz; }
            set { _data.DatLiefPlz = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefOrt'
        /// </summary>
        public String DatLiefOrt
        {
            get { return _data.DatLiefOrt; }
            set { _data.DatLiefOrt = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefTel'
        /// </summary>
        public String DatLiefTel
        {
            get { return _data.DatLiefTel; }
            set { _data.DatLiefTel = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefEmail'
        /// </summary>
        public String DatLiefEmail
        {
            get { return _data.DatLiefEmail; }
            set { _data.DatLiefEmail = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatLiefWeb'
        /// </summary>
        public String DatLiefWeb
        {
            get { return _data.DatLiefWeb; }
            set { _data.DatLiefWeb = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendName'
        /// </summary>
        public String DatSendName
        {
            get { return _data.DatSendName; }
            set { _data.DatSendName = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendStrasse'
        /// </summary>
        public String DatSendStrasse
        {
            get { return _data.DatSendStrasse; }
            set { _data.DatSendStrasse = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendPlz'
        /// </summary>
        public String DatSendPlz
        {
            get { return _data.DatSendPlz; }
            set { _data.DatSendPlz = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendOrt'
        /// </summary>
        public String DatSendOrt
        {
            get { return _data.DatSendOrt; }
            set { _data.DatSendOrt = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendTel'
        /// </summary>
        public String DatSendTel
        {
            get { return _data.DatSendTel; }
            set { _data.DatSendTel = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendEmail'
        /// </summary>
        public String DatSendEmail
        {
            get { return _data.DatSendEmail; }
            set { _data.DatSendEmail = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DatSendWeb'
        /// </summary>
        public String DatSendWeb
        {
            get { return _data.DatSendWeb; }
            set { _data.DatSendWeb = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Zeitraum'
        /// </summary>
        public Int64? Zeitraum
        {
            get { return _data.Zeitraum; }
            set { _data.Zeitraum = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Ident'
        /// </summary>
        public String Ident
        {
            get { return _data.Ident; }
            set { _data.Ident = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Status'
        /// </summary>
        public String Status
        {
            get { return _data.Status; }
            set { _data.Status = value; }
        }

        /// <summary>
        /// Persistent field property for field 'SendAfterGuid'
        /// </summary>
        public String SendAfterGuid
        {
            get { return _data.SendAfterGuid; }
            set { _data.SendAfterGuid = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DateSupplied'
        /// </summary>
        public DateTime? DateSupplied
        {
            get { return _data.DateSupplied; }
            set { _data.DateSupplied = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DateDelivered'
        /// </summary>
        public DateTime? DateDelivered
        {
            get { return _data.DateDelivered; }
            set { _data.DateDelivered = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DateElstam'
        /// </summary>
        public DateTime? DateElstam
        {
            get { return _data.DateElstam; }
            set { _data.DateElstam = value; }
        }

        /// <summary>
        /// Persistent field property for field 'UserIdAuthor'
        /// </summary>
        public String UserIdAuthor
        {
            get { return _data.UserIdAuthor; }
            set { _data.UserIdAuthor = value; }
        }

        /// <summary>
        /// Persistent field property for field 'UserIdSender'
        /// </summary>
        public String UserIdSender
        {
            get { return _data.UserIdSender; }
            set { _data.UserIdSender = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Materialnummer'
        /// </summary>
        public String Materialnummer
        {
            get { return _data.Materialnummer; }
            set { _data.Materialnummer = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsProducerTest'
        /// </summary>
        public Boolean? IsProducerTest
        {
            get { return _data.IsProducerTest; }
            set { _data.IsProducerTest = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsTest'
        /// </summary>
        public Boolean? IsTest
        {
            get { return _data.IsTest; }
            set { _data.IsTest = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsRepetition'
        /// </summary>
        public Boolean? IsRepetition
        {
            get { return _data.IsRepetition; }
            set { _data.IsRepetition = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsCorrection'
        /// </summary>
        public Boolean? IsCorrection
        {
            get { return _data.IsCorrection; }
            set { _data.IsCorrection = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsToAssignAsSended'
        /// </summary>
        public Boolean? IsToAssignAsSended
        {
            get { return _data.IsToAssignAsSended; }
            set { _data.IsToAssignAsSended = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsTransferRefund'
        /// </summary>
        public Boolean? IsTransferRefund
        {
            get { return _data.IsTransferRefund; }
            set { _data.IsTransferRefund = value; }
        }

        /// <summary>
        /// Persistent field property for field 'IsRecallDebtOrder'
        /// </summary>
        public Boolean? IsRecallDebtOrder
        {
            get { return _data.IsRecallDebtOrder; }
            set { _data.IsRecallDebtOrder = value; }
        }

        /// <summary>
        /// Persistent field property for field 'TaxType'
        /// </summary>
        public String TaxType
        {
            get { return _data.TaxType; }
            set { _data.TaxType = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Year'
        /// </summary>
        public Int64? Year
        {
            get { return _data.Year; }
            set { _data.Year = value; }
        }

        /// <summary>
        /// Persistent field property for field 'Code'
        /// </summary>
        public Int64? Code
        {
            get { return _data.Code; }
            set { _data.Code = value; }
        }

        /// <summary>
        /// Persistent field property for field 'FedTaxNr'
        /// </summary>
        public String FedTaxNr
        {
            get { return _data.FedTaxNr; }
            set { _data.FedTaxNr = value; }
        }

        /// <summary>
        /// Persistent field property for field 'TaxIdentNr'
        /// </summary>
        public String TaxIdentNr
        {
            get { return _data.TaxIdentNr; }
            set { _data.TaxIdentNr = value; }
        }

        /// <summary>
        /// Persistent field property for field 'CompanyGuid'
        /// </summary>
        public String CompanyGuid
        {
            get { return _data.CompanyGuid; }
            set { _data.CompanyGuid = value; }
        }

        /// <summary>
        /// Persistent field property for field 'DateAbrech'
        /// </summary>
        public DateTime? DateAbrech
        {
            get { return _data.DateAbrech; }
            set { _data.DateAbrech = value; }
        }

        /// <summary>
        /// Persistent field property for field 'EricTransferHandle'
        /// </summary>
        public String EricTransferHandle
        {
            get { return _data.EricTransferHandle; }
            set { _data.EricTransferHandle = value; }
        }

        /// <summary>
        /// Persistent field property for field 'HideTaxCase'
        /// </summary>
        public Boolean? HideTaxCase
        {
            get { return _data.HideTaxCase; }
            set { _data.HideTaxCase = value; }
        }

        /// <summary>
        /// Persistent field property for field 'EricReturnCode'
        /// </summary>
        public Int64? EricReturnCode
        {
            get { return _data.EricReturnCode; }
            set { _data.EricReturnCode = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveText1'
        /// </summary>
        public String ReserveText1
        {
            get { return _data.ReserveText1; }
            set { _data.ReserveText1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveText2'
        /// </summary>
        public String ReserveText2
        {
            get { return _data.ReserveText2; }
            set { _data.ReserveText2 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveText3'
        /// </summary>
        public String ReserveText3
        {
            get { return _data.ReserveText3; }
            set { _data.ReserveText3 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveInt1'
        /// </summary>
        public Int64? ReserveInt1
        {
            get { return _data.ReserveInt1; }
            set { _data.ReserveInt1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveInt2'
        /// </summary>
        public Int64? ReserveInt2
        {
            get { return _data.ReserveInt2; }
            set { _data.ReserveInt2 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveInt3'
        /// </summary>
        public Int64? ReserveInt3
        {
            get { return _data.ReserveInt3; }
            set { _data.ReserveInt3 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveDate1'
        /// </summary>
        public DateTime? ReserveDate1
        {
            get { return _data.ReserveDate1; }
            set { _data.ReserveDate1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveDate2'
        /// </summary>
        public DateTime? ReserveDate2
        {
            get { return _data.ReserveDate2; }
            set { _data.ReserveDate2 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveDate3'
        /// </summary>
        public DateTime? ReserveDate3
        {
            get { return _data.ReserveDate3; }
            set { _data.ReserveDate3 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveBool1'
        /// </summary>
        public Boolean? ReserveBool1
        {
            get { return _data.ReserveBool1; }
            set { _data.ReserveBool1 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveBool2'
        /// </summary>
        public Boolean? ReserveBool2
        {
            get { return _data.ReserveBool2; }
            set { _data.ReserveBool2 = value; }
        }

        /// <summary>
        /// Persistent field property for field 'ReserveBool3'
        /// </summary>
        public Boolean? ReserveBool3
        {
            get { return _data.ReserveBool3; }
            set { _data.ReserveBool3 = value; }
        }

        /// <summary>
        /// Only IEntity callers see this property. It returns the same dictionary instance every
        /// time, so callers share and can change the entity's cached relations.
        /// </summary>
        Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
        {
            get { return _relatedEntitiesCache; }
        }

        /// <summary>
        /// The cache is created with the instance and is never null. The empty Relations list means
        /// this type adds no relation keys of its own.
        /// </summary>
        private Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();

        /// <summary>
        /// The manager is looked up from the service kernel on every access and is not cached. A
        /// lookup therefore always uses the context held at that moment.
        /// </summary>
        private IEntityManager<TaxDataEntity> Manager
        {
            get
            {
                // This needs PersistenceKernel.Instance to be set up and an IEntityManagerFactory
                // service to be registered before the property is read.
                return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<TaxDataEntity>(_context);
            }
        }

        /// <summary>
        /// The reset methods are private and unused inside this type. Each one goes through the
        /// public setter, so a reset changes the data object the same way an ordinary assignment
        /// does.
        /// </summary>
        private void ResetGuid() { Guid=null; }
        private void ResetVersion() { Version=null; }
        private void ResetCreator() { Creator=null; }
        private void ResetNameSpace1() { NameSpace1=null; }
        private void ResetPgmName() { PgmName=null; }
        private void ResetPgmId() { PgmId=null; }
        private void ResetAppTitle() { AppTitle=null; }
        private void ResetRegPath() { RegPath=null; }
        private void ResetTestmerker() { Testmerker=null; }
        /// <summary>
        /// Boolean resets write false rather than null, so after a reset the field no longer reads
        /// as "no value".
        /// </summary>
        private void ResetPreview() { Preview=false; }
        private void ResetTransferTicket() { TransferTicket=null; }
        private void ResetNutzdatenTicket() { NutzdatenTicket=null; }
        private void ResetEStTeleNummer() { EStTeleNummer=null; }
        private void ResetFirmaId() { FirmaId=null; }
        private void ResetFirma1() { Firma1=null; }
        private void ResetFirma2() { Firma2=null; }
        private void ResetStrasse() { Strasse=null; }
        private void ResetPlz() { Plz=null; }
        private void ResetOrt() { Ort=null; }
        private void ResetTel() { Tel=null; }
        private void ResetEmail() { Email=null; }
        private void ResetWeb() { Web=null; }
        private void ResetFaName() { FaName=null; }
        private void ResetFaStrasse() { FaStrasse=null; }
        private void ResetFaPlz() { FaPlz=null; }
        private void ResetFaOrt() { FaOrt=null; }
        private void ResetFaTel() { FaTel=null; }
        private void ResetFaEmail() { FaEmail=null; }
        private void ResetFaWeb() { FaWeb=null; }
        private void ResetSteuerNr() { SteuerNr=null; }
        private void ResetSteuerId() { SteuerId=null; }
        /// <summary>
        /// Integer resets write 0 rather than null, the same rule as the other Int64? resets.
        /// </summary>
        private void ResetBundesLand() { BundesLand=0; }
        /// <summary>
        /// new DateTime() equals DateTime.MinValue with DateTimeKind.Unspecified. A reset date is
        /// therefore a real value that sorts before every other date.
        /// </summary>
        private void ResetDatWVonJahr() { DatWVonJahr=new DateTime(); }
        private void ResetDatWBisJahr() { DatWBisJahr=new DateTime(); }
        private void ResetDatEndElsSend() { DatEndElsSend=new DateTime(); }
        private void ResetVonMonat() { VonMonat=0; }
        private void ResetBisMonat() { BisMonat=0; }
        private void ResetIsKorrektur() { IsKorrektur=false; }
        private void ResetIsKennz39ToSend() { IsKennz39ToSend=false; }
        private void ResetDatLiefTransfHead() { DatLiefTransfHead=null; }
        private void ResetDatLiefNuDaHead() { DatLiefNuDaHead=null; }
        private void ResetDatLiefName() { DatLiefName=null; }
        private void ResetDatLiefStrasse() { DatLiefStrasse=null; }
        private void ResetDatLiefPlz() { DatLiefPlz=null; }
        private void ResetDatLiefOrt() { DatLiefOrt=null; }
        private void ResetDatLiefTel() { DatLiefTel=null; }
        private void ResetDatLiefEmail() { DatLiefEmail=null; }
        private void ResetDatLiefWeb() { DatLiefWeb=null; }
        private void ResetDatSendName() { DatSendName=null; }
        private void ResetDatSendStrasse() { DatSendStrasse=null; }
        private void ResetDatSendPlz() { DatSendPlz=null; }
        private void ResetDatSendOrt() { DatSendOrt=null; }
        private void ResetDatSendTel() { DatSendTel=null; }
        private void ResetDatSendEmail() { DatSendEmail=null; }
        private void ResetDatSendWeb() { DatSendWeb=null; }
        private void ResetZeitraum() { Zeitraum=0; }
        private void ResetIdent() { Ident=null; }
        private void ResetStatus() { Status=null; }
        private void ResetSendAfterGuid() { SendAfterGuid=null; }
        private void ResetDateSupplied() { DateSupplied=new DateTime(); }
        private void ResetDateDelivered() { DateDelivered=new DateTime(); }
        private void ResetDateElstam() { DateElstam=new DateTime(); }
        private void ResetUserIdAuthor() { UserIdAuthor=null; }
        private void ResetUserIdSender() { UserIdSender=null; }
        private void ResetMaterialnummer() { Materialnummer=null; }
        private void ResetIsProducerTest() { IsProducerTest=false; }
        private void ResetIsTest() { IsTest=false; }
        private void ResetIsRepetition() { IsRepetition=false; }
        private void ResetIsCorrection() { IsCorrection=false; }
        private void ResetIsToAssignAsSended() { IsToAssignAsSended=false; }
        private void ResetIsTransferRefund() { IsTransferRefund=false; }
        private void ResetIsRecallDebtOrder() { IsRecallDebtOrder=false; }
        private void ResetTaxType() { TaxType=null; }
        private void ResetYear() { Year=0; }
        private void ResetCode() { Code=0; }
        private void ResetFedTaxNr() { FedTaxNr=null; }
        private void ResetTaxIdentNr() { TaxIdentNr=null; }
        private void ResetCompanyGuid() { CompanyGuid=null; }
        private void ResetDateAbrech() { DateAbrech=new DateTime(); }
        private void ResetEricTransferHandle() { EricTransferHandle=null; }
        private void ResetHideTaxCase() { HideTaxCase=false; }
        private void ResetEricReturnCode() { EricReturnCode=0; }
        private void ResetReserveText1() { ReserveText1=null; }
        private void ResetReserveText2() { ReserveText2=null; }
        private void ResetReserveText3() { ReserveText3=null; }
        private void ResetReserveInt1() { ReserveInt1=0; }
        private void ResetReserveInt2() { ReserveInt2=0; }
        private void ResetReserveInt3() { ReserveInt3=0; }
        private void ResetReserveDate1() { ReserveDate1=new DateTime(); }
        private void ResetReserveDate2() { ReserveDate2=new DateTime(); }
        private void ResetReserveDate3() { ReserveDate3=new DateTime(); }
        private void ResetReserveBool1() { ReserveBool1=false; }
        private void ResetReserveBool2() { ReserveBool2=false; }
        private void ResetReserveBool3() { ReserveBool3=false; }

        /// <summary>
        /// Supplies field info instances, one for each persistent entity field.
        /// </summary>
        public sealed class Fields
        {
            /// <summary>
            /// The private constructor leaves Fields with only static members, and no instances can
            /// be created.
            /// </summary>
            private Fields()
            {
            }
            /// <summary>
            /// Each field info is bound by name string to the TaxDataEntity property. The string
            /// must match the property name exactly, so renaming a property without updating its
            /// string breaks the link.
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
            private static IFieldInfo _status = new FieldInfo(typeof(TaxDataEntity), "Status");
            private static IFieldInfo _sendAfterGuid = new FieldInfo(typeof(TaxDataEntity), "SendAfterGuid");
            private static IFieldInfo _dateSupplied = new FieldInfo(typeof(TaxDataEntity), "DateSupplied");
            private static IFieldInfo _dateDelivered = new FieldInfo(typeof(TaxDataEntity), "DateDelivered");
            private static IFieldInfo _dateElstam = new FieldInfo(typeof(TaxDataEntity), "DateElstam");
            private static IFieldInfo _userIdAuthor = new FieldInfo(typeof(TaxDataEntity), "UserIdAuthor");
            private static IFieldInfo _userIdSender = new FieldInfo(typeof(TaxDataEntity), "UserIdSender");
            private static IFieldInfo _materialnummer = new FieldInfo(typeof(TaxDataEntity), "Materialnummer");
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
            private static IFieldInfo _companyGuid = new FieldInfo(typeof(TaxDataEntity), "CompanyGuid");
            private static IFieldInfo _dateAbrech = new FieldInfo(typeof(TaxDataEntity), "DateAbrech");
            private static IFieldInfo _ericTransferHandle = new FieldInfo(typeof(TaxDataEntity), "EricTransferHandle");
            private static IFieldInfo _hideTaxCase = new FieldInfo(typeof(TaxDataEntity), "HideTaxCase");
            private static IFieldInfo _ericReturnCode = new FieldInfo(typeof(TaxDataEntity), "EricReturnCode");
            private static IFieldInfo _reserveText1 = new FieldInfo(typeof(TaxDataEntity), "ReserveText1");
            private static IFieldInfo _reserveText2 = new FieldInfo(typeof(TaxDataEntity), "ReserveText2");
            private static IFieldInfo _reserveText3 = new FieldInfo(typeof(TaxDataEntity), "ReserveText3");
            private static IFieldInfo _reserveInt1 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt1");
            private static IFieldInfo _reserveInt2 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt2");
            private static IFieldInfo _reserveInt3 = new FieldInfo(typeof(TaxDataEntity), "ReserveInt3");
            private static IFieldInfo _reserveDate1 = new FieldInfo(typeof(TaxDataEntity), "ReserveDate1");
            private static IFieldInfo _reserveDate2 = new FieldInfo(typeof(TaxDataEntity), "ReserveDate2");
            private static IFieldInfo _reserveDate3 = new FieldInfo(typeof(TaxDataEntity), "ReserveDate3");
            private static IFieldInfo _reserveBool1 = new FieldInfo(typeof(TaxDataEntity), "ReserveBool1");
            private static IFieldInfo _reserveBool2 = new FieldInfo(typeof(TaxDataEntity), "ReserveBool2");
            private static IFieldInfo _reserveBool3 = new FieldInfo(typeof(TaxDataEntity), "ReserveBool3");
            /// <summary>
            /// Static field initializers run in textual order. This array must stay below all the
            /// field infos it lists, or it would capture nulls. It holds 94 entries in the same
            /// order as the properties, and a new field has to be added both here and as its own
            /// static.
            /// </summary>
            private static IFieldInfo[] _all = new IFieldInfo[] { _guid, _version, _creator, _nameSpace1, _pgmName, _pgmId, _appTitle, _regPath, _testmerker, _preview, _transferTicket, _nutzdatenTicket, _eStTeleNummer, _firmaId, _firma1, _firma2, _strasse, _plz, _ort, _tel, _email, _web, _faName, _faStrasse, _faPlz, _faOrt, _faTel, _faEmail, _faWeb, _steuerNr, _steuerId, _bundesLand, _datWVonJahr, _datWBisJahr, _datEndElsSend, _vonMonat, _bisMonat, _isKorrektur, _isKennz39ToSend, _datLiefTransfHead, _datLiefNuDaHead, _datLiefName, _datLiefStrasse, _datLiefPlz, _datLiefOrt, _datLiefTel, _datLiefEmail, _datLiefWeb, _datSendName, _datSendStrasse, _datSendPlz, _datSendOrt, _datSendTel, _datSendEmail, _datSendWeb, _zeitraum, _ident, _status, _sendAfterGuid, _dateSupplied, _dateDelivered, _dateElstam, _userIdAuthor, _userIdSender, _materialnummer, _isProducerTest, _isTest, _isRepetition, _isCorrection, _isToAssignAsSended, _isTransferRefund, _isRecallDebtOrder, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _companyGuid, _dateAbrech, _ericTransferHandle, _hideTaxCase, _ericReturnCode, _reserveText1, _reserveText2, _reserveText3, _reserveInt1, _reserveInt2, _reserveInt3, _reserveDate1, _reserveDate2, _reserveDate3, _reserveBool1, _reserveBool2, _reserveBool3 };

            /// <summary>
            /// Gets a persistent field info instance for field 'Guid'
            /// </summary>
            public static IFieldInfo Guid
            {
                get { return _guid; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Version'
            /// </summary>
            public static IFieldInfo Version
            {
                get { return _version; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Creator'
            /// </summary>
            public static IFieldInfo Creator
            {
                get { return _creator; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'NameSpace1'
            /// </summary>
            public static IFieldInfo NameSpace1
            {
                get { return _nameSpace1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'PgmName'
            /// </summary>
            public static IFieldInfo PgmName
            {
                get { return _pgmName; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'PgmId'
            /// </summary>
            public static IFieldInfo PgmId
            {
                get { return _pgmId; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'AppTitle'
            /// </summary>
            public static IFieldInfo AppTitle
            {
                get { return _appTitle; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'RegPath'
            /// </summary>
            public static IFieldInfo RegPath
            {
                get { return _regPath; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Testmerker'
            /// </summary>
            public static IFieldInfo Testmerker
            {
                get { return _testmerker; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Preview'
            /// </summary>
            public static IFieldInfo Preview
            {
                get { return _preview; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'TransferTicket'
            /// </summary>
            public static IFieldInfo TransferTicket
            {
                get { return _transferTicket; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'NutzdatenTicket'
            /// </summary>
            public static IFieldInfo NutzdatenTicket
            {
                get { return _nutzdatenTicket; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'EStTeleNummer'
            /// </summary>
            public static IFieldInfo EStTeleNummer
            {
                get { return _eStTeleNummer; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FirmaId'
            /// </summary>
            public static IFieldInfo FirmaId
            {
                get { return _firmaId; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Firma1'
            /// </summary>
            public static IFieldInfo Firma1
            {
                get { return _firma1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Firma2'
            /// </summary>
            public static IFieldInfo Firma2
            {
                get { return _firma2; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Strasse'
            /// </summary>
            public static IFieldInfo Strasse
            {
                get { return _strasse; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Plz'
            /// </summary>
            public static IFieldInfo Plz
            {
                get { return _plz; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Ort'
            /// </summary>
            public static IFieldInfo Ort
            {
                get { return _ort; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Tel'
            /// </summary>
            public static IFieldInfo Tel
            {
                get { return _tel; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Email'
            /// </summary>
            public static IFieldInfo Email
            {
                get { return _email; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Web'
            /// </summary>
            public static IFieldInfo Web
            {
                get { return _web; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaName'
            /// </summary>
            public static IFieldInfo FaName
            {
                get { return _faName; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaStrasse'
            /// </summary>
            public static IFieldInfo FaStrasse
            {
                get { return _faStrasse; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaPlz'
            /// </summary>
            public static IFieldInfo FaPlz
            {
                get { return _faPlz; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaOrt'
            /// </summary>
            public static IFieldInfo FaOrt
            {
                get { return _faOrt; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaTel'
            /// </summary>
            public static IFieldInfo FaTel
            {
                get { return _faTel; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaEmail'
            /// </summary>
            public static IFieldInfo FaEmail
            {
                get { return _faEmail; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FaWeb'
            /// </summary>
            public static IFieldInfo FaWeb
            {
                get { return _faWeb; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'SteuerNr'
            /// </summary>
            public static IFieldInfo SteuerNr
            {
                get { return _steuerNr; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'SteuerId'
            /// </summary>
            public static IFieldInfo SteuerId
            {
                get { return _steuerId; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'BundesLand'
            /// </summary>
            public static IFieldInfo BundesLand
            {
                get { return _bundesLand; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatWVonJahr'
            /// </summary>
            public static IFieldInfo DatWVonJahr
            {
                get { return _datWVonJahr; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatWBisJahr'
            /// </summary>
            public static IFieldInfo DatWBisJahr
            {
                get { return _datWBisJahr; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatEndElsSend'
            /// </summary>
            public static IFieldInfo DatEndElsSend
            {
                get { return _datEndElsSend; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'VonMonat'
            /// </summary>
            public static IFieldInfo VonMonat
            {
                get { return _vonMonat; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'BisMonat'
            /// </summary>
            public static IFieldInfo BisMonat
            {
                get { return _bisMonat; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsKorrektur'
            /// </summary>
            public static IFieldInfo IsKorrektur
            {
                get { return _isKorrektur; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsKennz39ToSend'
            /// </summary>
            public static IFieldInfo IsKennz39ToSend
            {
                get { return _isKennz39ToSend; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefTransfHead'
            /// </summary>
            public static IFieldInfo DatLiefTransfHead
            {
                get { return _datLiefTransfHead; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefNuDaHead'
            /// </summary>
            public static IFieldInfo DatLiefNuDaHead
            {
                get { return _datLiefNuDaHead; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefName'
            /// </summary>
            public static IFieldInfo DatLiefName
            {
                get { return _datLiefName; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefStrasse'
            /// </summary>
            public static IFieldInfo DatLiefStrasse
            {
                get { return _datLiefStrasse; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefPlz'
            /// </summary>
            public static IFieldInfo DatLiefPlz
            {
                get { return _datLiefPlz; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefOrt'
            /// </summary>
            public static IFieldInfo DatLiefOrt
            {
                get { return _datLiefOrt; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefTel'
            /// </summary>
            public static IFieldInfo DatLiefTel
            {
                get { return _datLiefTel; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefEmail'
            /// </summary>
            public static IFieldInfo DatLiefEmail
            {
                get { return _datLiefEmail; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatLiefWeb'
            /// </summary>
            public static IFieldInfo DatLiefWeb
            {
                get { return _datLiefWeb; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendName'
            /// </summary>
            public static IFieldInfo DatSendName
            {
                get { return _datSendName; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendStrasse'
            /// </summary>
            public static IFieldInfo DatSendStrasse
            {
                get { return _datSendStrasse; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendPlz'
            /// </summary>
            public static IFieldInfo DatSendPlz
            {
                get { return _datSendPlz; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendOrt'
            /// </summary>
            public static IFieldInfo DatSendOrt
            {
                get { return _datSendOrt; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendTel'
            /// </summary>
            public static IFieldInfo DatSendTel
            {
                get { return _datSendTel; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendEmail'
            /// </summary>
            public static IFieldInfo DatSendEmail
            {
                get { return _datSendEmail; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DatSendWeb'
            /// </summary>
            public static IFieldInfo DatSendWeb
            {
                get { return _datSendWeb; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Zeitraum'
            /// </summary>
            public static IFieldInfo Zeitraum
            {
                get { return _zeitraum; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Ident'
            /// </summary>
            public static IFieldInfo Ident
            {
                get { return _ident; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Status'
            /// </summary>
            public static IFieldInfo Status
            {
                get { return _status; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'SendAfterGuid'
            /// </summary>
            public static IFieldInfo SendAfterGuid
            {
                get { return _sendAfterGuid; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DateSupplied'
            /// </summary>
            public static IFieldInfo DateSupplied
            {
                get { return _dateSupplied; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DateDelivered'
            /// </summary>
            public static IFieldInfo DateDelivered
            {
                get { return _dateDelivered; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DateElstam'
            /// </summary>
            public static IFieldInfo DateElstam
            {
                get { return _dateElstam; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'UserIdAuthor'
            /// </summary>
            public static IFieldInfo UserIdAuthor
            {
                get { return _userIdAuthor; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'UserIdSender'
            /// </summary>
            public static IFieldInfo UserIdSender
            {
                get { return _userIdSender; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Materialnummer'
            /// </summary>
            public static IFieldInfo Materialnummer
            {
                get { return _materialnummer; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsProducerTest'
            /// </summary>
            public static IFieldInfo IsProducerTest
            {
                get { return _isProducerTest; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsTest'
            /// </summary>
            public static IFieldInfo IsTest
            {
                get { return _isTest; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsRepetition'
            /// </summary>
            public static IFieldInfo IsRepetition
            {
                get { return _isRepetition; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsCorrection'
            /// </summary>
            public static IFieldInfo IsCorrection
            {
                get { return _isCorrection; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsToAssignAsSended'
            /// </summary>
            public static IFieldInfo IsToAssignAsSended
            {
                get { return _isToAssignAsSended; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsTransferRefund'
            /// </summary>
            public static IFieldInfo IsTransferRefund
            {
                get { return _isTransferRefund; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'IsRecallDebtOrder'
            /// </summary>
            public static IFieldInfo IsRecallDebtOrder
            {
                get { return _isRecallDebtOrder; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'TaxType'
            /// </summary>
            public static IFieldInfo TaxType
            {
                get { return _taxType; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Year'
            /// </summary>
            public static IFieldInfo Year
            {
                get { return _year; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'Code'
            /// </summary>
            public static IFieldInfo Code
            {
                get { return _code; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'FedTaxNr'
            /// </summary>
            public static IFieldInfo FedTaxNr
            {
                get { return _fedTaxNr; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'TaxIdentNr'
            /// </summary>
            public static IFieldInfo TaxIdentNr
            {
                get { return _taxIdentNr; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'CompanyGuid'
            /// </summary>
            public static IFieldInfo CompanyGuid
            {
                get { return _companyGuid; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'DateAbrech'
            /// </summary>
            public static IFieldInfo DateAbrech
            {
                get { return _dateAbrech; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'EricTransferHandle'
            /// </summary>
            public static IFieldInfo EricTransferHandle
            {
                get { return _ericTransferHandle; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'HideTaxCase'
            /// </summary>
            public static IFieldInfo HideTaxCase
            {
                get { return _hideTaxCase; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'EricReturnCode'
            /// </summary>
            public static IFieldInfo EricReturnCode
            {
                get { return _ericReturnCode; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveText1'
            /// </summary>
            public static IFieldInfo ReserveText1
            {
                get { return _reserveText1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveText2'
            /// </summary>
            public static IFieldInfo ReserveText2
            {
                get { return _reserveText2; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveText3'
            /// </summary>
            public static IFieldInfo ReserveText3
            {
                get { return _reserveText3; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveInt1'
            /// </summary>
            public static IFieldInfo ReserveInt1
            {
                get { return _reserveInt1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveInt2'
            /// </summary>
            public static IFieldInfo ReserveInt2
            {
                get { return _reserveInt2; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveInt3'
            /// </summary>
            public static IFieldInfo ReserveInt3
            {
                get { return _reserveInt3; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveDate1'
            /// </summary>
            public static IFieldInfo ReserveDate1
            {
                get { return _reserveDate1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveDate2'
            /// </summary>
            public static IFieldInfo ReserveDate2
            {
                get { return _reserveDate2; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveDate3'
            /// </summary>
            public static IFieldInfo ReserveDate3
            {
                get { return _reserveDate3; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveBool1'
            /// </summary>
            public static IFieldInfo ReserveBool1
            {
                get { return _reserveBool1; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveBool2'
            /// </summary>
            public static IFieldInfo ReserveBool2
            {
                get { return _reserveBool2; }
            }

            /// <summary>
            /// Gets a persistent field info instance for field 'ReserveBool3'
            /// </summary>
            public static IFieldInfo ReserveBool3
            {
                get { return _reserveBool3; }
            }

            /// <summary>
            /// Gets an enumeration of all persistent field infos.
            /// </summary>
            public static IEnumerable<IFieldInfo> All
            {
                get
                {
                    // The backing array itself is returned, not a copy. A caller that casts back
                    // to IFieldInfo[] can overwrite entries for every user of Fields.
                    return _all;
                }
            }
        }

        /// <summary>
        /// Supplies relation info instances, one for each relation.
        /// </summary>
        public sealed class Relations
        {
            /// <summary>
            /// Like Fields, Relations only carries static members and cannot be instantiated.
            /// </summary>
            private Relations()
            {
            }
            /// <summary>
            /// The array is empty, so Relations.All enumerates nothing for this entity.
            /// </summary>
            private static IRelationInfo[] _all = new IRelationInfo[] {  };

            /// <summary>
            /// Gets an enumeration of all relation infos.
            /// </summary>
            public static IEnumerable<IRelationInfo> All
            {
                get
                {
                    // The same empty array instance is returned on every call.
                    return _all;
                }
            }
        }

        /// <summary>
        /// Defines a minimal data interface for internal entity work.
        /// </summary>
        public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
        {
            /// <summary>
            /// Gets or sets the value of field 'Guid'.
            /// </summary>
            String Guid
            {
                // Implementations of IData must supply a getter and a setter for every field
                // below. Adding a field means changing this interface, the entity property, its
                // reset method, its Fields entry and the _all array together.
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Version'.
            /// </summary>
            String Version
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Creator'.
            /// </summary>
            String Creator
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'NameSpace1'.
            /// </summary>
            String NameSpace1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'PgmName'.
            /// </summary>
            String PgmName
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'PgmId'.
            /// </summary>
            String PgmId
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'AppTitle'.
            /// </summary>
            String AppTitle
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'RegPath'.
            /// </summary>
            String RegPath
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Testmerker'.
            /// </summary>
            String Testmerker
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Preview'.
            /// </summary>
            Boolean? Preview
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'TransferTicket'.
            /// </summary>
            String TransferTicket
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'NutzdatenTicket'.
            /// </summary>
            String NutzdatenTicket
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'EStTeleNummer'.
            /// </summary>
            String EStTeleNummer
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FirmaId'.
            /// </summary>
            String FirmaId
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Firma1'.
            /// </summary>
            String Firma1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Firma2'.
            /// </summary>
            String Firma2
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Strasse'.
            /// </summary>
            String Strasse
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Plz'.
            /// </summary>
            String Plz
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Ort'.
            /// </summary>
            String Ort
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Tel'.
            /// </summary>
            String Tel
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Email'.
            /// </summary>
            String Email
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Web'.
            /// </summary>
            String Web
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaName'.
            /// </summary>
            String FaName
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaStrasse'.
            /// </summary>
            String FaStrasse
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaPlz'.
            /// </summary>
            String FaPlz
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaOrt'.
            /// </summary>
            String FaOrt
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaTel'.
            /// </summary>
            String FaTel
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaEmail'.
            /// </summary>
            String FaEmail
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FaWeb'.
            /// </summary>
            String FaWeb
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'SteuerNr'.
            /// </summary>
            String SteuerNr
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'SteuerId'.
            /// </summary>
            String SteuerId
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'BundesLand'.
            /// </summary>
            Int64? BundesLand
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatWVonJahr'.
            /// </summary>
            DateTime? DatWVonJahr
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatWBisJahr'.
            /// </summary>
            DateTime? DatWBisJahr
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatEndElsSend'.
            /// </summary>
            DateTime? DatEndElsSend
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'VonMonat'.
            /// </summary>
            Int64? VonMonat
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'BisMonat'.
            /// </summary>
            Int64? BisMonat
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsKorrektur'.
            /// </summary>
            Boolean? IsKorrektur
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsKennz39ToSend'.
            /// </summary>
            Boolean? IsKennz39ToSend
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefTransfHead'.
            /// </summary>
            String DatLiefTransfHead
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefNuDaHead'.
            /// </summary>
            String DatLiefNuDaHead
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefName'.
            /// </summary>
            String DatLiefName
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefStrasse'.
            /// </summary>
            String DatLiefStrasse
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefPlz'.
            /// </summary>
            String DatLiefPlz
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefOrt'.
            /// </summary>
            String DatLiefOrt
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefTel'.
            /// </summary>
            String DatLiefTel
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefEmail'.
            /// </summary>
            String DatLiefEmail
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatLiefWeb'.
            /// </summary>
            String DatLiefWeb
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendName'.
            /// </summary>
            String DatSendName
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendStrasse'.
            /// </summary>
            String DatSendStrasse
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendPlz'.
            /// </summary>
            String DatSendPlz
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendOrt'.
            /// </summary>
            String DatSendOrt
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendTel'.
            /// </summary>
            String DatSendTel
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendEmail'.
            /// </summary>
            String DatSendEmail
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DatSendWeb'.
            /// </summary>
            String DatSendWeb
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Zeitraum'.
            /// </summary>
            Int64? Zeitraum
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Ident'.
            /// </summary>
            String Ident
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Status'.
            /// </summary>
            String Status
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'SendAfterGuid'.
            /// </summary>
            String SendAfterGuid
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DateSupplied'.
            /// </summary>
            DateTime? DateSupplied
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DateDelivered'.
            /// </summary>
            DateTime? DateDelivered
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DateElstam'.
            /// </summary>
            DateTime? DateElstam
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'UserIdAuthor'.
            /// </summary>
            String UserIdAuthor
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'UserIdSender'.
            /// </summary>
            String UserIdSender
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Materialnummer'.
            /// </summary>
            String Materialnummer
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsProducerTest'.
            /// </summary>
            Boolean? IsProducerTest
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsTest'.
            /// </summary>
            Boolean? IsTest
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsRepetition'.
            /// </summary>
            Boolean? IsRepetition
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsCorrection'.
            /// </summary>
            Boolean? IsCorrection
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsToAssignAsSended'.
            /// </summary>
            Boolean? IsToAssignAsSended
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsTransferRefund'.
            /// </summary>
            Boolean? IsTransferRefund
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'IsRecallDebtOrder'.
            /// </summary>
            Boolean? IsRecallDebtOrder
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'TaxType'.
            /// </summary>
            String TaxType
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Year'.
            /// </summary>
            Int64? Year
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'Code'.
            /// </summary>
            Int64? Code
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'FedTaxNr'.
            /// </summary>
            String FedTaxNr
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'TaxIdentNr'.
            /// </summary>
            String TaxIdentNr
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'CompanyGuid'.
            /// </summary>
            String CompanyGuid
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'DateAbrech'.
            /// </summary>
            DateTime? DateAbrech
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'EricTransferHandle'.
            /// </summary>
            String EricTransferHandle
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'HideTaxCase'.
            /// </summary>
            Boolean? HideTaxCase
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'EricReturnCode'.
            /// </summary>
            Int64? EricReturnCode
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveText1'.
            /// </summary>
            String ReserveText1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveText2'.
            /// </summary>
            String ReserveText2
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveText3'.
            /// </summary>
            String ReserveText3
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveInt1'.
            /// </summary>
            Int64? ReserveInt1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveInt2'.
            /// </summary>
            Int64? ReserveInt2
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveInt3'.
            /// </summary>
            Int64? ReserveInt3
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveDate1'.
            /// </summary>
            DateTime? ReserveDate1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveDate2'.
            /// </summary>
            DateTime? ReserveDate2
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveDate3'.
            /// </summary>
            DateTime? ReserveDate3
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveBool1'.
            /// </summary>
            Boolean? ReserveBool1
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveBool2'.
            /// </summary>
            Boolean? ReserveBool2
            {
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the value of field 'ReserveBool3'.
            /// </summary>
            Boolean? ReserveBool3
            {
                get;
                set;
            }
        }
    }
}
