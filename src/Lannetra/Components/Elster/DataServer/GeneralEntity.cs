namespace Lannetra.Components.Elster.DataServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    using Valvavel.Core.Persistence.Runtime;

    /// <summary>
    /// Definition of entity GeneralEntity
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
    public sealed class GeneralEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
    {
      #region Fields
      /// <summary>
      /// Class containing field information constants
      /// </summary>
      public sealed class Fields
      {
        Fields()
        {
        }

        /// <summary>
        /// Field information for GeneralEntity.Version
        /// </summary>
        public static IFieldInfo Version
        {
          get { return _version; }
        }

        private static IFieldInfo _version = new FieldInfo(typeof(GeneralEntity), "Version");

        /// <summary>
        /// Field information for GeneralEntity.Status
        /// </summary>
        public static IFieldInfo Status
        {
          get { return _status; }
        }

        private static IFieldInfo _status = new FieldInfo(typeof(GeneralEntity), "Status");

        /// <summary>
        /// Field information for GeneralEntity.ScaleOption
        /// </summary>
        public static IFieldInfo ScaleOption
        {
          get { return _scaleOption; }
        }

        private static IFieldInfo _scaleOption = new FieldInfo(typeof(GeneralEntity), "ScaleOption");

        /// <summary>
        /// Field information for GeneralEntity.SendCase
        /// </summary>
        public static IFieldInfo SendCase
        {
          get { return _sendCase; }
        }

        private static IFieldInfo _sendCase = new FieldInfo(typeof(GeneralEntity), "SendCase");

        /// <summary>
        /// Field information for GeneralEntity.SlName
        /// </summary>
        public static IFieldInfo SlName
        {
          get { return _slName; }
        }

        private static IFieldInfo _slName = new FieldInfo(typeof(GeneralEntity), "SlName");

        /// <summary>
        /// Field information for GeneralEntity.SlStrasse
        /// </summary>
        public static IFieldInfo SlStrasse
        {
          get { return _slStrasse; }
        }

        private static IFieldInfo _slStrasse = new FieldInfo(typeof(GeneralEntity), "SlStrasse");

        /// <summary>
        /// Field information for GeneralEntity.SlPlz
        /// </summary>
        public static IFieldInfo SlPlz
        {
          get { return _slPlz; }
        }

        private static IFieldInfo _slPlz = new FieldInfo(typeof(GeneralEntity), "SlPlz");

        /// <summary>
        /// Field information for GeneralEntity.SlOrt
        /// </summary>
        public static IFieldInfo SlOrt
        {
          get { return _slOrt; }
        }

        private static IFieldInfo _slOrt = new FieldInfo(typeof(GeneralEntity), "SlOrt");

        /// <summary>
        /// Field information for GeneralEntity.SlTel
        /// </summary>
        public static IFieldInfo SlTel
        {
          get { return _slTel; }
        }

        private static IFieldInfo _slTel = new FieldInfo(typeof(GeneralEntity), "SlTel");

        /// <summary>
        /// Field information for GeneralEntity.SlEmail
        /// </summary>
        public static IFieldInfo SlEmail
        {
          get { return _slEmail; }
        }

        private static IFieldInfo _slEmail = new FieldInfo(typeof(GeneralEntity), "SlEmail");

        /// <summary>
        /// Field information for GeneralEntity.SlWeb
        /// </summary>
        public static IFieldInfo SlWeb
        {
          get { return _slWeb; }
        }

        private static IFieldInfo _slWeb = new FieldInfo(typeof(GeneralEntity), "SlWeb");

        /// <summary>
        /// Field information for GeneralEntity.SlSignatur
        /// </summary>
        public static IFieldInfo SlSignatur
        {
          get { return _slSignatur; }
        }

        private static IFieldInfo _slSignatur = new FieldInfo(typeof(GeneralEntity), "SlSignatur");

        /// <summary>
        /// Field information for GeneralEntity.SlSignaturType
        /// </summary>
        public static IFieldInfo SlSignaturType
        {
          get { return _slSignaturType; }
        }

        private static IFieldInfo _slSignaturType = new FieldInfo(typeof(GeneralEntity), "SlSignaturType");

        /// <summary>
        /// Field information for GeneralEntity.SlStickName
        /// </summary>
        public static IFieldInfo SlStickName
        {
          get { return _slStickName; }
        }

        private static IFieldInfo _slStickName = new FieldInfo(typeof(GeneralEntity), "SlStickName");

        /// <summary>
        /// Field information for GeneralEntity.SlCardName
        /// </summary>
        public static IFieldInfo SlCardName
        {
          get { return _slCardName; }
        }

        private static IFieldInfo _slCardName = new FieldInfo(typeof(GeneralEntity), "SlCardName");

        /// <summary>
        /// Field information for GeneralEntity.SlSignaturePin
        /// </summary>
        public static IFieldInfo SlSignaturePin
        {
          get { return _slSignaturePin; }
        }

        private static IFieldInfo _slSignaturePin = new FieldInfo(typeof(GeneralEntity), "SlSignaturePin");

        /// <summary>
        /// Field information for GeneralEntity.SlSignatureSavePin
        /// </summary>
        public static IFieldInfo SlSignatureSavePin
        {
          get { return _slSignatureSavePin; }
        }

        private static IFieldInfo _slSignatureSavePin = new FieldInfo(typeof(GeneralEntity), "SlSignatureSavePin");

        /// <summary>
        /// Field information for GeneralEntity.SlDecryptCertificate
        /// </summary>
        public static IFieldInfo SlDecryptCertificate
        {
          get { return _slDecryptCertificate; }
        }

        private static IFieldInfo _slDecryptCertificate = new FieldInfo(typeof(GeneralEntity), "SlDecryptCertificate");

        /// <summary>
        /// Field information for GeneralEntity.DatBerName
        /// </summary>
        public static IFieldInfo DatBerName
        {
          get { return _datBerName; }
        }

        private static IFieldInfo _datBerName = new FieldInfo(typeof(GeneralEntity), "DatBerName");

        /// <summary>
        /// Field information for GeneralEntity.DatBerStrasse
        /// </summary>
        public static IFieldInfo DatBerStrasse
        {
          get { return _datBerStrasse; }
        }

        private static IFieldInfo _datBerStrasse = new FieldInfo(typeof(GeneralEntity), "DatBerStrasse");

        /// <summary>
        /// Field information for GeneralEntity.DatBerPlz
        /// </summary>
        public static IFieldInfo DatBerPlz
        {
          get { return _datBerPlz; }
        }

        private static IFieldInfo _datBerPlz = new FieldInfo(typeof(GeneralEntity), "DatBerPlz");

        /// <summary>
        /// Field information for GeneralEntity.DatBerOrt
        /// </summary>
        public static IFieldInfo DatBerOrt
        {
          get { return _datBerOrt; }
        }

        private static IFieldInfo _datBerOrt = new FieldInfo(typeof(GeneralEntity), "DatBerOrt");

        /// <summary>
        /// Field information for GeneralEntity.DatBerTel
        /// </summary>
        public static IFieldInfo DatBerTel
        {
          get { return _datBerTel; }
        }

        private static IFieldInfo _datBerTel = new FieldInfo(typeof(GeneralEntity), "DatBerTel");

        /// <summary>
        /// Field information for GeneralEntity.DatBerEmail
        /// </summary>
        public static IFieldInfo DatBerEmail
        {
          get { return _datBerEmail; }
        }

        private static IFieldInfo _datBerEmail = new FieldInfo(typeof(GeneralEntity), "DatBerEmail");

        /// <summary>
        /// Field information for GeneralEntity.DatBerWeb
        /// </summary>
        public static IFieldInfo DatBerWeb
        {
          get { return _datBerWeb; }
        }

        private static IFieldInfo _datBerWeb = new FieldInfo(typeof(GeneralEntity), "DatBerWeb");

        /// <summary>
        /// Field information for GeneralEntity.DatBerProviderIsCompany
        /// </summary>
        public static IFieldInfo DatBerProviderIsCompany
        {
          get { return _datBerProviderIsCompany; }
        }

        private static IFieldInfo _datBerProviderIsCompany = new FieldInfo(typeof(GeneralEntity), "DatBerProviderIsCompany");

        /// <summary>
        /// Field information for GeneralEntity.CertificateNumber
        /// </summary>
        public static IFieldInfo CertificateNumber
        {
          get { return _certificateNumber; }
        }

        private static IFieldInfo _certificateNumber = new FieldInfo(typeof(GeneralEntity), "CertificateNumber");

        /// <summary>
        /// Field information for GeneralEntity.HttpsUseProxy
        /// </summary>
        public static IFieldInfo HttpsUseProxy
        {
          get { return _httpsUseProxy; }
        }

        private static IFieldInfo _httpsUseProxy = new FieldInfo(typeof(GeneralEntity), "HttpsUseProxy");

        /// <summary>
        /// Field information for GeneralEntity.HttpsUseUrl
        /// </summary>
        public static IFieldInfo HttpsUseUrl
        {
          get { return _httpsUseUrl; }
        }

        private static IFieldInfo _httpsUseUrl = new FieldInfo(typeof(GeneralEntity), "HttpsUseUrl");

        /// <summary>
        /// Field information for GeneralEntity.HttpsAuthentifyProxy
        /// </summary>
        public static IFieldInfo HttpsAuthentifyProxy
        {
          get { return _httpsAuthentifyProxy; }
        }

        private static IFieldInfo _httpsAuthentifyProxy = new FieldInfo(typeof(GeneralEntity), "HttpsAuthentifyProxy");

        /// <summary>
        /// Field information for GeneralEntity.HttpsIp
        /// </summary>
        public static IFieldInfo HttpsIp
        {
          get { return _httpsIp; }
        }

        private static IFieldInfo _httpsIp = new FieldInfo(typeof(GeneralEntity), "HttpsIp");

        /// <summary>
        /// Field information for GeneralEntity.HttpsIpPort
        /// </summary>
        public static IFieldInfo HttpsIpPort
        {
          get { return _httpsIpPort; }
        }

        private static IFieldInfo _httpsIpPort = new FieldInfo(typeof(GeneralEntity), "HttpsIpPort");

        /// <summary>
        /// Field information for GeneralEntity.HttpsUrl
        /// </summary>
        public static IFieldInfo HttpsUrl
        {
          get { return _httpsUrl; }
        }

        private static IFieldInfo _httpsUrl = new FieldInfo(typeof(GeneralEntity), "HttpsUrl");

        /// <summary>
        /// Field information for GeneralEntity.HttpsUrlPort
        /// </summary>
        public static IFieldInfo HttpsUrlPort
        {
          get { return _httpsUrlPort; }
        }

        private static IFieldInfo _httpsUrlPort = new FieldInfo(typeof(GeneralEntity), "HttpsUrlPort");

        /// <summary>
        /// Field information for GeneralEntity.Key
        /// </summary>
        public static IFieldInfo Key
        {
          get { return _key; }
        }

        private static IFieldInfo _key = new FieldInfo(typeof(GeneralEntity), "Key");

        /// <summary>
        /// Field information for GeneralEntity.ActiveCertificateCharacteristics
        /// </summary>
        public static IFieldInfo ActiveCertificateCharacteristics
        {
          get { return _activeCertificateCharacteristics; }
        }

        private static IFieldInfo _activeCertificateCharacteristics = new FieldInfo(typeof(GeneralEntity), "ActiveCertificateCharacteristics");

        /// <summary>
        /// Field information for GeneralEntity.ReserveText1
        /// </summary>
        public static IFieldInfo ReserveText1
        {
          get { return _reserveText1; }
        }

        private static IFieldInfo _reserveText1 = new FieldInfo(typeof(GeneralEntity), "ReserveText1");

        /// <summary>
        /// Field information for GeneralEntity.ReserveText2
        /// </summary>
        public static IFieldInfo ReserveText2
        {
          get { return _reserveText2; }
        }

        private static IFieldInfo _reserveText2 = new FieldInfo(typeof(GeneralEntity), "ReserveText2");

        /// <summary>
        /// Field information for GeneralEntity.ReserveText3
        /// </summary>
        public static IFieldInfo ReserveText3
        {
          get { return _reserveText3; }
        }

        private static IFieldInfo _reserveText3 = new FieldInfo(typeof(GeneralEntity), "ReserveText3");

        /// <summary>
        /// Field information for GeneralEntity.ReserveInt1
        /// </summary>
        public static IFieldInfo ReserveInt1
        {
          get { return _reserveInt1; }
        }

        private static IFieldInfo _reserveInt1 = new FieldInfo(typeof(GeneralEntity), "ReserveInt1");

        /// <summary>
        /// Field information for GeneralEntity.ReserveInt2
        /// </summary>
        public static IFieldInfo ReserveInt2
        {
          get { return _reserveInt2; }
        }

        private static IFieldInfo _reserveInt2 = new FieldInfo(typeof(GeneralEntity), "ReserveInt2");

        /// <summary>
        /// Field information for GeneralEntity.ReserveInt3
        /// </summary>
        public static IFieldInfo ReserveInt3
        {
          get { return _reserveInt3; }
        }

        private static IFieldInfo _reserveInt3 = new FieldInfo(typeof(GeneralEntity), "ReserveInt3");

        /// <summary>
        /// Field information for GeneralEntity.ReserveBool1
        /// </summary>
        public static IFieldInfo ReserveBool1
        {
          get { return _reserveBool1; }
        }

        private static IFieldInfo _reserveBool1 = new FieldInfo(typeof(GeneralEntity), "ReserveBool1");

        /// <summary>
        /// Field information for GeneralEntity.ReserveBool2
        /// </summary>
        public static IFieldInfo ReserveBool2
        {
          get { return _reserveBool2; }
        }

        private static IFieldInfo _reserveBool2 = new FieldInfo(typeof(GeneralEntity), "ReserveBool2");

        /// <summary>
        /// Field information for GeneralEntity.ReserveBool3
        /// </summary>
        public static IFieldInfo ReserveBool3
        {
          get { return _reserveBool3; }
        }

        private static IFieldInfo _reserveBool3 = new FieldInfo(typeof(GeneralEntity), "ReserveBool3");

        /// <summary>
        /// Gets all defined field information objects
        /// </summary>
        public static IEnumerable<IFieldInfo> All
        {
          get { return _all; }
        }

        private static IFieldInfo[] _all = new IFieldInfo[]
        {
          _version,
          _status,
          _scaleOption,
          _sendCase,
          _slName,
          _slStrasse,
          _slPlz,
          _slOrt,
          _slTel,
          _slEmail,
          _slWeb,
          _slSignatur,
          _slSignaturType,
          _slStickName,
          _slCardName,
          _slSignaturePin,
          _slSignatureSavePin,
          _slDecryptCertificate,
          _datBerName,
          _datBerStrasse,
          _datBerPlz,
          _datBerOrt,
          _datBerTel,
          _datBerEmail,
          _datBerWeb,
          _datBerProviderIsCompany,
          _certificateNumber,
          _httpsUseProxy,
          _httpsUseUrl,
          _httpsAuthentifyProxy,
          _httpsIp,
          _httpsIpPort,
          _httpsUrl,
          _httpsUrlPort,
          _key,
          _activeCertificateCharacteristics,
          _reserveText1,
          _reserveText2,
          _reserveText3,
          _reserveInt1,
          _reserveInt2,
          _reserveInt3,
          _reserveBool1,
          _reserveBool2,
          _reserveBool3,
        };
      }

      /// <summary>
      /// Class containing relation information constants
      /// </summary>
      public sealed class Relations
      {
        Relations()
        {
        }

        /// <summary>
        /// Gets all defined relation information objects
        /// </summary>
        public static IEnumerable<IRelationInfo> All
        {
          get { return _all; }
        }

        private static IRelationInfo[] _all = new IRelationInfo[]
        {
        };
      }
      #endregion

      private GeneralEntity() : this(null)
      {
      }

      private IEntityManager<GeneralEntity> Manager
      {
        get { return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<GeneralEntity>(_context); }
      }

      #region Data Interface
      /// <summary>
      /// Interface to the entity data of type GeneralEntity
      /// </summary>
      public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
      {
        /// <summary>
        /// Value of field Version
        /// </summary>
        string Version { get; set; }
        /// <summary>
        /// Value of field Status
        /// </summary>
        string Status { get; set; }
        /// <summary>
        /// Value of field ScaleOption
        /// </summary>
        string ScaleOption { get; set; }
        /// <summary>
        /// Value of field SendCase
        /// </summary>
        long? SendCase { get; set; }
        /// <summary>
        /// Value of field SlName
        /// </summary>
        string SlName { get; set; }
        /// <summary>
        /// Value of field SlStrasse
        /// </summary>
        string SlStrasse { get; set; }
        /// <summary>
        /// Value of field SlPlz
        /// </summary>
        string SlPlz { get; set; }
        /// <summary>
        /// Value of field SlOrt
        /// </summary>
        string SlOrt { get; set; }
        /// <summary>
        /// Value of field SlTel
        /// </summary>
        string SlTel { get; set; }
        /// <summary>
        /// Value of field SlEmail
        /// </summary>
        string SlEmail { get; set; }
        /// <summary>
        /// Value of field SlWeb
        /// </summary>
        string SlWeb { get; set; }
        /// <summary>
        /// Value of field SlSignatur
        /// </summary>
        bool? SlSignatur { get; set; }
        /// <summary>
        /// Value of field SlSignaturType
        /// </summary>
        long? SlSignaturType { get; set; }
        /// <summary>
        /// Value of field SlStickName
        /// </summary>
        string SlStickName { get; set; }
        /// <summary>
        /// Value of field SlCardName
        /// </summary>
        string SlCardName { get; set; }
        /// <summary>
        /// Value of field SlSignaturePin
        /// </summary>
        string SlSignaturePin { get; set; }
        /// <summary>
        /// Value of field SlSignatureSavePin
        /// </summary>
        bool? SlSignatureSavePin { get; set; }
        /// <summary>
        /// Value of field SlDecryptCertificate
        /// </summary>
        string SlDecryptCertificate { get; set; }
        /// <summary>
        /// Value of field DatBerName
        /// </summary>
        string DatBerName { get; set; }
        /// <summary>
        /// Value of field DatBerStrasse
        /// </summary>
        string DatBerStrasse { get; set; }
        /// <summary>
        /// Value of field DatBerPlz
        /// </summary>
        string DatBerPlz { get; set; }
        /// <summary>
        /// Value of field DatBerOrt
        /// </summary>
        string DatBerOrt { get; set; }
        /// <summary>
        /// Value of field DatBerTel
        /// </summary>
        string DatBerTel { get; set; }
        /// <summary>
        /// Value of field DatBerEmail
        /// </summary>
        string DatBerEmail { get; set; }
        /// <summary>
        /// Value of field DatBerWeb
        /// </summary>
        string DatBerWeb { get; set; }
        /// <summary>
        /// Value of field DatBerProviderIsCompany
        /// </summary>
        bool? DatBerProviderIsCompany { get; set; }
        /// <summary>
        /// Value of field CertificateNumber
        /// </summary>
        long? CertificateNumber { get; set; }
        /// <summary>
        /// Value of field HttpsUseProxy
        /// </summary>
        bool? HttpsUseProxy { get; set; }
        /// <summary>
        /// Value of field HttpsUseUrl
        /// </summary>
        bool? HttpsUseUrl { get; set; }
        /// <summary>
        /// Value of field HttpsAuthentifyProxy
        /// </summary>
        bool? HttpsAuthentifyProxy { get; set; }
        /// <summary>
        /// Value of field HttpsIp
        /// </summary>
        string HttpsIp { get; set; }
        /// <summary>
        /// Value of field HttpsIpPort
        /// </summary>
        string HttpsIpPort { get; set; }
        /// <summary>
        /// Value of field HttpsUrl
        /// </summary>
        string HttpsUrl { get; set; }
        /// <summary>
        /// Value of field HttpsUrlPort
        /// </summary>
        string HttpsUrlPort { get; set; }
        /// <summary>
        /// Value of field Key
        /// </summary>
        long Key { get; set; }
        /// <summary>
        /// Value of field ActiveCertificateCharacteristics
        /// </summary>
        string ActiveCertificateCharacteristics { get; set; }
        /// <summary>
        /// Value of field ReserveText1
        /// </summary>
        string ReserveText1 { get; set; }
        /// <summary>
        /// Value of field ReserveText2
        /// </summary>
        string ReserveText2 { get; set; }
        /// <summary>
        /// Value of field ReserveText3
        /// </summary>
        string ReserveText3 { get; set; }
        /// <summary>
        /// Value of field ReserveInt1
        /// </summary>
        long ReserveInt1 { get; set; }
        /// <summary>
        /// Value of field ReserveInt2
        /// </summary>
        long ReserveInt2 { get; set; }
        /// <summary>
        /// Value of field ReserveInt3
        /// </summary>
        long ReserveInt3 { get; set; }
        /// <summary>
        /// Value of field ReserveBool1
        /// </summary>
        bool? ReserveBool1 { get; set; }
        /// <summary>
        /// Value of field ReserveBool2
        /// </summary>
        bool? ReserveBool2 { get; set; }
        /// <summary>
        /// Value of field ReserveBool3
        /// </summary>
        bool? ReserveBool3 { get; set; }
      }
      #endregion

      #region Field Access
      /// <summary>
      /// Gets or sets the value of field Version
      /// </summary>
      public string Version
      {
        get { return _data.Version; }
        set { _data.Version = value; }
      }

      /// <summary>
      /// Gets or sets the value of field Status
      /// </summary>
      public string Status
      {
        get { return _data.Status; }
        set { _data.Status = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ScaleOption
      /// </summary>
      public string ScaleOption
      {
        get { return _data.ScaleOption; }
        set { _data.ScaleOption = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SendCase
      /// </summary>
      public long? SendCase
      {
        get { return _data.SendCase; }
        set { _data.SendCase = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlName
      /// </summary>
      public string SlName
      {
        get { return _data.SlName; }
        set { _data.SlName = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlStrasse
      /// </summary>
      public string SlStrasse
      {
        get { return _data.SlStrasse; }
        set { _data.SlStrasse = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlPlz
      /// </summary>
      public string SlPlz
      {
        get { return _data.SlPlz; }
        set { _data.SlPlz = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlOrt
      /// </summary>
      public string SlOrt
      {
        get { return _data.SlOrt; }
        set { _data.SlOrt = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlTel
      /// </summary>
      public string SlTel
      {
        get { return _data.SlTel; }
        set { _data.SlTel = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlEmail
      /// </summary>
      public string SlEmail
      {
        get { return _data.SlEmail; }
        set { _data.SlEmail = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlWeb
      /// </summary>
      public string SlWeb
      {
        get { return _data.SlWeb; }
        set { _data.SlWeb = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlSignatur
      /// </summary>
      public bool? SlSignatur
      {
        get { return _data.SlSignatur; }
        set { _data.SlSignatur = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlSignaturType
      /// </summary>
      public long? SlSignaturType
      {
        get { return _data.SlSignaturType; }
        set { _data.SlSignaturType = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlStickName
      /// </summary>
      public string SlStickName
      {
        get { return _data.SlStickName; }
        set { _data.SlStickName = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlCardName
      /// </summary>
      public string SlCardName
      {
        get { return _data.SlCardName; }
        set { _data.SlCardName = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlSignaturePin
      /// </summary>
      public string SlSignaturePin
      {
        get { return _data.SlSignaturePin; }
        set { _data.SlSignaturePin = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlSignatureSavePin
      /// </summary>
      public bool? SlSignatureSavePin
      {
        get { return _data.SlSignatureSavePin; }
        set { _data.SlSignatureSavePin = value; }
      }

      /// <summary>
      /// Gets or sets the value of field SlDecryptCertificate
      /// </summary>
      public string SlDecryptCertificate
      {
        get { return _data.SlDecryptCertificate; }
        set { _data.SlDecryptCertificate = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerName
      /// </summary>
      public string DatBerName
      {
        get { return _data.DatBerName; }
        set { _data.DatBerName = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerStrasse
      /// </summary>
      public string DatBerStrasse
      {
        get { return _data.DatBerStrasse; }
        set { _data.DatBerStrasse = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerPlz
      /// </summary>
      public string DatBerPlz
      {
        get { return _data.DatBerPlz; }
        set { _data.DatBerPlz = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerOrt
      /// </summary>
      public string DatBerOrt
      {
        get { return _data.DatBerOrt; }
        set { _data.DatBerOrt = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerTel
      /// </summary>
      public string DatBerTel
      {
        get { return _data.DatBerTel; }
        set { _data.DatBerTel = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerEmail
      /// </summary>
      public string DatBerEmail
      {
        get { return _data.DatBerEmail; }
        set { _data.DatBerEmail = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerWeb
      /// </summary>
      public string DatBerWeb
      {
        get { return _data.DatBerWeb; }
        set { _data.DatBerWeb = value; }
      }

      /// <summary>
      /// Gets or sets the value of field DatBerProviderIsCompany
      /// </summary>
      public bool? DatBerProviderIsCompany
      {
        get { return _data.DatBerProviderIsCompany; }
        set { _data.DatBerProviderIsCompany = value; }
      }

      /// <summary>
      /// Gets or sets the value of field CertificateNumber
      /// </summary>
      public long? CertificateNumber
      {
        get { return _data.CertificateNumber; }
        set { _data.CertificateNumber = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsUseProxy
      /// </summary>
      public bool? HttpsUseProxy
      {
        get { return _data.HttpsUseProxy; }
        set { _data.HttpsUseProxy = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsUseUrl
      /// </summary>
      public bool? HttpsUseUrl
      {
        get { return _data.HttpsUseUrl; }
        set { _data.HttpsUseUrl = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsAuthentifyProxy
      /// </summary>
      public bool? HttpsAuthentifyProxy
      {
        get { return _data.HttpsAuthentifyProxy; }
        set { _data.HttpsAuthentifyProxy = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsIp
      /// </summary>
      public string HttpsIp
      {
        get { return _data.HttpsIp; }
        set { _data.HttpsIp = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsIpPort
      /// </summary>
      public string HttpsIpPort
      {
        get { return _data.HttpsIpPort; }
        set { _data.HttpsIpPort = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsUrl
      /// </summary>
      public string HttpsUrl
      {
        get { return _data.HttpsUrl; }
        set { _data.HttpsUrl = value; }
      }

      /// <summary>
      /// Gets or sets the value of field HttpsUrlPort
      /// </summary>
      public string HttpsUrlPort
      {
        get { return _data.HttpsUrlPort; }
        set { _data.HttpsUrlPort = value; }
      }

      /// <summary>
      /// Gets or sets the value of field Key
      /// </summary>
      public long Key
      {
        get { return _data.Key; }
        set { _data.Key = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ActiveCertificateCharacteristics
      /// </summary>
      public string ActiveCertificateCharacteristics
      {
        get { return _data.ActiveCertificateCharacteristics; }
        set { _data.ActiveCertificateCharacteristics = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveText1
      /// </summary>
      public string ReserveText1
      {
        get { return _data.ReserveText1; }
        set { _data.ReserveText1 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveText2
      /// </summary>
      public string ReserveText2
      {
        get { return _data.ReserveText2; }
        set { _data.ReserveText2 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveText3
      /// </summary>
      public string ReserveText3
      {
        get { return _data.ReserveText3; }
        set { _data.ReserveText3 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveInt1
      /// </summary>
      public long ReserveInt1
      {
        get { return _data.ReserveInt1; }
        set { _data.ReserveInt1 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveInt2
      /// </summary>
      public long ReserveInt2
      {
        get { return _data.ReserveInt2; }
        set { _data.ReserveInt2 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveInt3
      /// </summary>
      public long ReserveInt3
      {
        get { return _data.ReserveInt3; }
        set { _data.ReserveInt3 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveBool1
      /// </summary>
      public bool? ReserveBool1
      {
        get { return _data.ReserveBool1; }
        set { _data.ReserveBool1 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveBool2
      /// </summary>
      public bool? ReserveBool2
      {
        get { return _data.ReserveBool2; }
        set { _data.ReserveBool2 = value; }
      }

      /// <summary>
      /// Gets or sets the value of field ReserveBool3
      /// </summary>
      public bool? ReserveBool3
      {
        get { return _data.ReserveBool3; }
        set { _data.ReserveBool3 = value; }
      }
      #endregion

      #region Fields
      private IData _data;
      #endregion

      #region IE/IEH Interface
      /// <summary>
      /// Gets the handle to the entity
      /// </summary>
      public IEntityHandle Handle
      {
        get { return ((IEntityHandleProvider)_data).Handle; }
      }
      #endregion

      #region IEntity Members
      IEntityData IEntityDataHandler.Data
      {
        get
        {
          return _data;
        }
        set
        {
          _data = (IData)value;
        }
      }

      IEntityContext IEntity.Context
      {
        get
        {
          return _context;
        }
      }

      Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
      {
        get
        {
          return _relatedEntitiesCache;
        }
      }

      private Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();
      private IEntityContext _context;

      private GeneralEntity(IEntityContext context)
      {
        _context = context;
      }

      #endregion
      #region Default Values
        #region Values from the data model
      private void ResetVersion()
      {
        this.Version = null;
      }
      private void ResetStatus()
      {
        this.Status = null;
      }
      private void ResetScaleOption()
      {
        this.ScaleOption = null;
      }
      private void ResetSendCase()
      {
        this.SendCase = 0;
      }
      private void ResetSlName()
      {
        this.SlName = null;
      }
      private void ResetSlStrasse()
      {
        this.SlStrasse = null;
      }
      private void ResetSlPlz()
      {
        this.SlPlz = null;
      }
      private void ResetSlOrt()
      {
        this.SlOrt = null;
      }
      private void ResetSlTel()
      {
        this.SlTel = null;
      }
      private void ResetSlEmail()
      {
        this.SlEmail = null;
      }
      private void ResetSlWeb()
      {
        this.SlWeb = null;
      }
      private void ResetSlSignatur()
      {
        this.SlSignatur = false;
      }
      private void ResetSlSignaturType()
      {
        this.SlSignaturType = 0;
      }
      private void ResetSlStickName()
      {
        this.SlStickName = null;
      }
      private void ResetSlCardName()
      {
        this.SlCardName = null;
      }
      private void ResetSlSignaturePin()
      {
        this.SlSignaturePin = null;
      }
      private void ResetSlSignatureSavePin()
      {
        this.SlSignatureSavePin = false;
      }
      private void ResetSlDecryptCertificate()
      {
        this.SlDecryptCertificate = null;
      }
      private void ResetDatBerName()
      {
        this.DatBerName = null;
      }
      private void ResetDatBerStrasse()
      {
        this.DatBerStrasse = null;
      }
      private void ResetDatBerPlz()
      {
        this.DatBerPlz = null;
      }
      private void ResetDatBerOrt()
      {
        this.DatBerOrt = null;
      }
      private void ResetDatBerTel()
      {
        this.DatBerTel = null;
      }
      private void ResetDatBerEmail()
      {
        this.DatBerEmail = null;
      }
      private void ResetDatBerWeb()
      {
        this.DatBerWeb = null;
      }
      private void ResetDatBerProviderIsCompany()
      {
        this.DatBerProviderIsCompany = false;
      }
      private void ResetCertificateNumber()
      {
        this.CertificateNumber = 0;
      }
      private void ResetHttpsUseProxy()
      {
        this.HttpsUseProxy = false;
      }
      private void ResetHttpsUseUrl()
      {
        this.HttpsUseUrl = false;
      }
      private void ResetHttpsAuthentifyProxy()
      {
        this.HttpsAuthentifyProxy = false;
      }
      private void ResetHttpsIp()
      {
        this.HttpsIp = null;
      }
      private void ResetHttpsIpPort()
      {
        this.HttpsIpPort = null;
      }
      private void ResetHttpsUrl()
      {
        this.HttpsUrl = null;
      }
      private void ResetHttpsUrlPort()
      {
        this.HttpsUrlPort = null;
      }
      private void ResetKey()
      {
        this.Key = 0;
      }
      private void ResetActiveCertificateCharacteristics()
      {
        this.ActiveCertificateCharacteristics = null;
      }
      private void ResetReserveText1()
      {
        this.ReserveText1 = null;
      }
      private void ResetReserveText2()
      {
        this.ReserveText2 = null;
      }
      private void ResetReserveText3()
      {
        this.ReserveText3 = null;
      }
      private void ResetReserveInt1()
      {
        this.ReserveInt1 = 0;
      }
      private void ResetReserveInt2()
      {
        this.ReserveInt2 = 0;
      }
      private void ResetReserveInt3()
      {
        this.ReserveInt3 = 0;
      }
      private void ResetReserveBool1()
      {
        this.ReserveBool1 = false;
      }
      private void ResetReserveBool2()
      {
        this.ReserveBool2 = false;
      }
      private void ResetReserveBool3()
      {
        this.ReserveBool3 = false;
      }
        #endregion
      #endregion
    }
}
