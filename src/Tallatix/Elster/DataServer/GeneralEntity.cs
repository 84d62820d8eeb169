using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Dynamic;

namespace Tallatix.Elster.DataServer
{
  [GeneratedCode("Tallatix EntityDesigner", "3.0")]
  public sealed class GeneralEntity : Valvavel.Core.Persistence.IEntity, Valvavel.Core.Persistence.IEntityHandleProvider, Valvavel.Core.Persistence.IEntityDataHandler
  {
    private GeneralEntity() : this((Valvavel.Core.Persistence.IEntityContext) null)
    {
    }

    private GeneralEntity(Valvavel.Core.Persistence.IEntityContext context)
    {
      _context = context;
    }

    private GeneralEntity.IData _data;

    Valvavel.Core.Persistence.IEntityData Valvavel.Core.Persistence.IEntityDataHandler.Data
    {
      get { return _data; }
      set { _data = (GeneralEntity.IData) value; }
    }

    private Valvavel.Core.Persistence.IEntityContext _context;

    Valvavel.Core.Persistence.IEntityContext Valvavel.Core.Persistence.IEntity.Context
    {
      get { return _context; }
    }

    /// <summary>Returnt den <see cref="IEntityHandle"/> zu der Entität.</summary>
    public Valvavel.Core.Persistence.IEntityHandle Handle
    {
      get { return ((Valvavel.Core.Persistence.IEntityHandleProvider) _data).Handle; }
    }

    /// <summary>
    /// Current DB version, used to check integrity at runtime
    /// </summary>
    public string Version
    {
      get { return _data.Version; }
      set { _data.Version = value; }
    }

    /// <summary>
    /// Small or big display theme
    /// </summary>
    public string ScaleOption
    {
      get { return _data.ScaleOption; }
      set { _data.ScaleOption = value; }
    }

    /// <summary>
    /// Number of consecutive sends, used for naming the xml-file
    /// </summary>
    public Int64? SendCase
    {
      get { return _data.SendCase; }
      set { _data.SendCase = value; }
    }

    /// <summary>
    /// Name of the person sending declaration
    /// </summary>
    public string SlName
    {
      get { return _data.SlName; }
      set { _data.SlName = value; }
    }

    /// <summary>
    /// Street number of the dispatcher
    /// </summary>
    public string SlStrasse
    {
      get { return _data.SlStrasse; }
      set { _data.SlStrasse = value; }
    }

    /// <summary>
    /// Postal Code of the dispatcher
    /// </summary>
    public string SlPlz
    {
      get { return _data.SlPlz; }
      set { _data.SlPlz = value; }
    }

    /// <summary>
    /// City of the dispatcher
    /// </summary>
    public string SlOrt
    {
      get { return _data.SlOrt; }
      set { _data.SlOrt = value; }
    }

    /// <summary>
    /// Phone number of the dispatcher
    /// </summary>
    public string SlTel
    {
      get { return _data.SlTel; }
      set { _data.SlTel = value; }
    }

    /// <summary>
    /// Email of the dispatcher
    /// </summary>
    public string SlEmail
    {
      get { return _data.SlEmail; }
      set { _data.SlEmail = value; }
    }

    /// <summary>
    /// Signature used in transmission header (optional)
    /// </summary>
    public Boolean? SlSignatur
    {
      get { return _data.SlSignatur; }
      set { _data.SlSignatur = value; }
    }

    /// <summary>
    /// Type of security device used for signing (1 = softpse, 2 = cards)
    /// </summary>
    public Int64? SlSignaturType
    {
      get { return _data.SlSignaturType; }
      set { _data.SlSignaturType = value; }
    }

    /// <summary>
    /// The description of the softORE instance (shown in the login dialog)
    /// </summary>
    public string SlStickName
    {
      get { return _data.SlStickName; }
      set { _data.SlStickName = value; }
    }

    /// <summary>
    /// Peronality of the registered card
    /// </summary>
    public string SlCardName
    {
      get { return _data.SlCardName; }
      set { _data.SlCardName = value; }
    }

    /// <summary>
    /// The serial number used for the PSE file
    /// </summary>
    public Int64? CertificateNumber
    {
      get { return _data.CertificateNumber; }
      set { _data.CertificateNumber = value; }
    }

    /// <summary>
    /// If true, the HTTP Proxy settings is used
    /// </summary>
    public Boolean? HttpUseProxy
    {
      get { return _data.HttpUseProxy; }
      set { _data.HttpUseProxy = value; }
    }

    /// <summary>
    /// Use URL instead of IP
    /// </summary>
    public Boolean? HttpUseUrl
    {
      get { return _data.HttpUseUrl; }
      set { _data.HttpUseUrl = value; }
    }

    /// <summary>
    /// True: Authenticate against Proxy
    /// </summary>
    public Boolean? HttpAuthentifyProxy
    {
      get { return _data.HttpAuthentifyProxy; }
      set { _data.HttpAuthentifyProxy = value; }
    }

    /// <summary>
    /// IP-Adress of Proxy
    /// </summary>
    public string HttpIp
    {
      get { return _data.HttpIp; }
      set { _data.HttpIp = value; }
    }

    /// <summary>
    /// Port of the Proxy
    /// </summary>
    public string HttpIpPort
    {
      get { return _data.HttpIpPort; }
      set { _data.HttpIpPort = value; }
    }

    /// <summary>
    /// Store proxy HOST url in here
    /// </summary>
    public string HttpUrl
    {
      get { return _data.HttpUrl; }
      set { _data.HttpUrl = value; }
    }

    /// <summary>
    /// Store proxy PORT in here
    /// </summary>
    public string HttpUrlPort
    {
      get { return _data.HttpUrlPort; }
      set { _data.HttpUrlPort = value; }
    }

    /// <summary>
    /// If true, the HTTPS Proxy settings is used
    /// </summary>
    public Boolean? HttpsUseProxy
    {
      get { return _data.HttpsUseProxy; }
      set { _data.HttpsUseProxy = value; }
    }

    /// <summary>
    /// Use URL instead of IP
    /// </summary>
    public Boolean? HttpsUseUrl
    {
      get { return _data.HttpsUseUrl; }
      set { _data.HttpsUseUrl = value; }
    }

    /// <summary>
    /// True: Authenticate against Proxy
    /// </summary>
    public Boolean? HttpsAuthentifyProxy
    {
      get { return _data.HttpsAuthentifyProxy; }
      set { _data.HttpsAuthentifyProxy = value; }
    }

    /// <summary>
    /// IP-Adress of Proxy
    /// </summary>
    public string HttpsIp
    {
      get { return _data.HttpsIp; }
      set { _data.HttpsIp = value; }
    }

    /// <summary>
    /// Port of the Proxy
    /// </summary>
    public string HttpsIpPort
    {
      get { return _data.HttpsIpPort; }
      set { _data.HttpsIpPort = value; }
    }

    /// <summary>
    /// Store proxy HOST url in here
    /// </summary>
    public string HttpsUrl
    {
      get { return _data.HttpsUrl; }
      set { _data.HttpsUrl = value; }
    }

    /// <summary>
    /// Store proxy PORT in here
    /// </summary>
    public string HttpsUrlPort
    {
      get { return _data.HttpsUrlPort; }
      set { _data.HttpsUrlPort = value; }
    }

    /// <summary>
    /// Primary key of the database entry
    /// </summary>
    public Int64 Key
    {
      get { return _data.Key; }
      set { _data.Key = value; }
    }

    public sealed class Fields
    {
      private Fields()
      {
      }

      private static Valvavel.Core.Persistence.IFieldInfo _version = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "Version");

      /// <summary>
      /// Current DB version, used to check integrity at runtime
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo Version
      {
        get { return _version; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _scaleOption = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "ScaleOption");

      /// <summary>
      /// Small or big display theme
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo ScaleOption
      {
        get { return _scaleOption; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _sendCase = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SendCase");

      /// <summary>
      /// Number of consecutive sends, used for naming the xml-file
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SendCase
      {
        get { return _sendCase; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slName = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlName");

      /// <summary>
      /// Name of the person sending declaration
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlName
      {
        get { return _slName; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slStrasse = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlStrasse");

      /// <summary>
      /// Street number of the dispatcher
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlStrasse
      {
        get { return _slStrasse; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slPlz = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlPlz");

      /// <summary>
      /// Postal Code of the dispatcher
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlPlz
      {
        get { return _slPlz; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slOrt = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlOrt");

      /// <summary>
      /// City of the dispatcher
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlOrt
      {
        get { return _slOrt; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slTel = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlTel");

      /// <summary>
      /// Phone number of the dispatcher
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlTel
      {
        get { return _slTel; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slEmail = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlEmail");

      /// <summary>
      /// Email of the dispatcher
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlEmail
      {
        get { return _slEmail; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slSignatur = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlSignatur");

      /// <summary>
      /// Signature used in transmission header (optional)
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlSignatur
      {
        get { return _slSignatur; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slSignaturType = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlSignaturType");

      /// <summary>
      /// Type of security device used for signing (1 = softpse, 2 = cards)
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlSignaturType
      {
        get { return _slSignaturType; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slStickName = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlStickName");

      /// <summary>
      /// The description of the softORE instance (shown in the login dialog)
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlStickName
      {
        get { return _slStickName; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _slCardName = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "SlCardName");

      /// <summary>
      /// Peronality of the registered card
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo SlCardName
      {
        get { return _slCardName; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _certificateNumber = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "CertificateNumber");

      /// <summary>
      /// The serial number used for the PSE file
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo CertificateNumber
      {
        get { return _certificateNumber; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpUseProxy = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpUseProxy");

      /// <summary>
      /// If true, the HTTP Proxy settings is used
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpUseProxy
      {
        get { return _httpUseProxy; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpUseUrl = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpUseUrl");

      /// <summary>
      /// Use URL instead of IP
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpUseUrl
      {
        get { return _httpUseUrl; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpAuthentifyProxy = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpAuthentifyProxy");

      /// <summary>
      /// True: Authenticate against Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpAuthentifyProxy
      {
        get { return _httpAuthentifyProxy; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpIp = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpIp");

      /// <summary>
      /// IP-Adress of Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpIp
      {
        get { return _httpIp; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpIpPort = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpIpPort");

      /// <summary>
      /// Port of the Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpIpPort
      {
        get { return _httpIpPort; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpUrl = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpUrl");

      /// <summary>
      /// Store proxy HOST url in here
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpUrl
      {
        get { return _httpUrl; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpUrlPort = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpUrlPort");

      /// <summary>
      /// Store proxy PORT in here
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpUrlPort
      {
        get { return _httpUrlPort; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsUseProxy = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsUseProxy");

      /// <summary>
      /// If true, the HTTPS Proxy settings is used
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsUseProxy
      {
        get { return _httpsUseProxy; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsUseUrl = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsUseUrl");

      /// <summary>
      /// Use URL instead of IP
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsUseUrl
      {
        get { return _httpsUseUrl; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsAuthentifyProxy = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsAuthentifyProxy");

      /// <summary>
      /// True: Authenticate against Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsAuthentifyProxy
      {
        get { return _httpsAuthentifyProxy; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsIp = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsIp");

      /// <summary>
      /// IP-Adress of Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsIp
      {
        get { return _httpsIp; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsIpPort = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsIpPort");

      /// <summary>
      /// Port of the Proxy
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsIpPort
      {
        get { return _httpsIpPort; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsUrl = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsUrl");

      /// <summary>
      /// Store proxy HOST url in here
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsUrl
      {
        get { return _httpsUrl; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _httpsUrlPort = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "HttpsUrlPort");

      /// <summary>
      /// Store proxy PORT in here
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo HttpsUrlPort
      {
        get { return _httpsUrlPort; }
      }
      
      private static Valvavel.Core.Persistence.IFieldInfo _key = new Valvavel.Core.Persistence.FieldInfo(typeof (GeneralEntity), "Key");

      /// <summary>
      /// Primary key of the database entry
      /// </summary>
      public static Valvavel.Core.Persistence.IFieldInfo Key
      {
        get { return _key; }
      }


      private static Valvavel.Core.Persistence.IFieldInfo[] _all = new Valvavel.Core.Persistence.IFieldInfo[]
      {
      _version,
      _scaleOption,
      _sendCase,
      _slName,
      _slStrasse,
      _slPlz,
      _slOrt,
      _slTel,
      _slEmail,
      _slSignatur,
      _slSignaturType,
      _slStickName,
      _slCardName,
      _certificateNumber,
      _httpUseProxy,
      _httpUseUrl,
      _httpAuthentifyProxy,
      _httpIp,
      _httpIpPort,
      _httpUrl,
      _httpUrlPort,
      _httpsUseProxy,
      _httpsUseUrl,
      _httpsAuthentifyProxy,
      _httpsIp,
      _httpsIpPort,
      _httpsUrl,
      _httpsUrlPort,
      _key
      };

      public static System.Collections.Generic.IEnumerable<Valvavel.Core.Persistence.IFieldInfo> All
      {
        get { return _all; }
      }
    }

    public sealed class Relations
    {
      private Relations()
      {
      }

      private static Valvavel.Core.Persistence.IRelationInfo[] _all = new Valvavel.Core.Persistence.IRelationInfo[]
      {
      };

      public static System.Collections.Generic.IEnumerable<Valvavel.Core.Persistence.IRelationInfo> All
      {
        get { return _all; }
      }
    }

    Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection> Valvavel.Core.Persistence.IEntity.RelatedEntitiesCache
    {
      get { return _relatedEntitiesCache; }
    }

    private Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection>();

    private Valvavel.Core.Persistence.IEntityManager<GeneralEntity> Manager
    {
      get { return Valvavel.Core.Persistence.Runtime.PersistenceKernel.Instance.GetService<Valvavel.Core.Persistence.Runtime.IEntityManagerFactory>().GetManager<GeneralEntity>(_context); }
    }

    private void ResetVersion()
    {
      this.Version = null;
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

    private void ResetCertificateNumber()
    {
      this.CertificateNumber = 0;
    }

    private void ResetHttpUseProxy()
    {
      this.HttpUseProxy = false;
    }

    private void ResetHttpUseUrl()
    {
      this.HttpUseUrl = false;
    }

    private void ResetHttpAuthentifyProxy()
    {
      this.HttpAuthentifyProxy = false;
    }

    private void ResetHttpIp()
    {
      this.HttpIp = null;
    }

    private void ResetHttpIpPort()
    {
      this.HttpIpPort = null;
    }

    private void ResetHttpUrl()
    {
      this.HttpUrl = null;
    }

    private void ResetHttpUrlPort()
    {
      this.HttpUrlPort = null;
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

    public interface IData : Valvavel.Core.Persistence.IEntityData, Valvavel.Core.Persistence.IEntityHandleProvider, Valvavel.Core.Persistence.IModifiedFlagProvider
    {
      /// <summary>
      /// Current DB version, used to check integrity at runtime
      /// </summary>
      string Version
      {
        get;
        set;
      }
      
      /// <summary>
      /// Small or big display theme
      /// </summary>
      string ScaleOption
      {
        get;
        set;
      }
      
      /// <summary>
      /// Number of consecutive sends, used for naming the xml-file
      /// </summary>
      Int64? SendCase
      {
        get;
        set;
      }
      
      /// <summary>
      /// Name of the person sending declaration
      /// </summary>
      string SlName
      {
        get;
        set;
      }
      
      /// <summary>
      /// Street number of the dispatcher
      /// </summary>
      string SlStrasse
      {
        get;
        set;
      }
      
      /// <summary>
      /// Postal Code of the dispatcher
      /// </summary>
      string SlPlz
      {
        get;
        set;
      }
      
      /// <summary>
      /// City of the dispatcher
      /// </summary>
      string SlOrt
      {
        get;
        set;
      }
      
      /// <summary>
      /// Phone number of the dispatcher
      /// </summary>
      string SlTel
      {
        get;
        set;
      }
      
      /// <summary>
      /// Email of the dispatcher
      /// </summary>
      string SlEmail
      {
        get;
        set;
      }
      
      /// <summary>
      /// Signature used in transmission header (optional)
      /// </summary>
      Boolean? SlSignatur
      {
        get;
        set;
      }
      
      /// <summary>
      /// Type of security device used for signing (1 = softpse, 2 = cards)
      /// </summary>
      Int64? SlSignaturType
      {
        get;
        set;
      }
      
      /// <summary>
      /// The description of the softORE instance (shown in the login dialog)
      /// </summary>
      string SlStickName
      {
        get;
        set;
      }
      
      /// <summary>
      /// Peronality of the registered card
      /// </summary>
      string SlCardName
      {
        get;
        set;
      }
      
      /// <summary>
      /// The serial number used for the PSE file
      /// </summary>
      Int64? CertificateNumber
      {
        get;
        set;
      }
      
      /// <summary>
      /// If true, the HTTP Proxy settings is used
      /// </summary>
      Boolean? HttpUseProxy
      {
        get;
        set;
      }
      
      /// <summary>
      /// Use URL instead of IP
      /// </summary>
      Boolean? HttpUseUrl
      {
        get;
        set;
      }
      
      /// <summary>
      /// True: Authenticate against Proxy
      /// </summary>
      Boolean? HttpAuthentifyProxy
      {
        get;
        set;
      }
      
      /// <summary>
      /// IP-Adress of Proxy
      /// </summary>
      string HttpIp
      {
        get;
        set;
      }
      
      /// <summary>
      /// Port of the Proxy
      /// </summary>
      string HttpIpPort
      {
        get;
        set;
      }
      
      /// <summary>
      /// Store proxy HOST url in here
      /// </summary>
      string HttpUrl
      {
        get;
        set;
      }
      
      /// <summary>
      /// Store proxy PORT in here
      /// </summary>
      string HttpUrlPort
      {
        get;
        set;
      }
      
      /// <summary>
      /// If true, the HTTPS Proxy settings is used
      /// </summary>
      Boolean? HttpsUseProxy
      {
        get;
        set;
      }
      
      /// <summary>
      /// Use URL instead of IP
      /// </summary>
      Boolean? HttpsUseUrl
      {
        get;
        set;
      }
      
      /// <summary>
      /// True: Authenticate against Proxy
      /// </summary>
      Boolean? HttpsAuthentifyProxy
      {
        get;
        set;
      }
      
      /// <summary>
      /// IP-Adress of Proxy
      /// </summary>
      string HttpsIp
      {
        get;
        set;
      }
      
      /// <summary>
      /// Port of the Proxy
      /// </summary>
      string HttpsIpPort
      {
        get;
        set;
      }
      
      /// <summary>
      /// Store proxy HOST url in here
      /// </summary>
      string HttpsUrl
      {
        get;
        set;
      }
      
      /// <summary>
      /// Store proxy PORT in here
      /// </summary>
      string HttpsUrlPort
      {
        get;
        set;
      }
      
      /// <summary>
      /// Primary key of the database entry
      /// </summary>
      Int64 Key
      {
        get;
        set;
      }
    }
  }
}
