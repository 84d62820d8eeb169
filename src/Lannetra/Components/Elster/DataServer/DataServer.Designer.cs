#pragma warning disable 1591

namespace Lannetra.Components.Elster.DataServer
{
	/// <summary>
    /// Dies ist eine generierte Klasse zum Laden von Daten aus View v_TaxDataSubset
    /// </summary>
    /// <remarks>
    /// Benötigte PrimaryKeys: 
    /// 
    /// Diese Klasse ist als Entity zum Abfragen von Entities verwendbar. Der Zugriff auf die Datenbank erfolgt nur lesend.
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Tallatix EntityDesigner", "3.0" )]
    public sealed class TaxDataSubsetQueryEntity : global::Valvavel.Core.Persistence.IQueryEntity, global::Valvavel.Core.Persistence.IQueryEntityDataHandler
    {
	    /// <summary>
    	/// Schnittstelle zu den Daten der Entity TaxDataSubsetQueryEntity.
    	/// </summary>
	    public interface IData : global::Valvavel.Core.Persistence.IQueryEntityData
    	{
			/// <summary>
			/// Ruft den Wert der Spalte 'GUID' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string Guid { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'Steuerart' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string TaxType { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'Jahr' in der Tabelle 'TaxData' ab.
			/// </summary>
        	global::System.Nullable< global::System.Int64 > Year { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'Code' in der Tabelle 'TaxData' ab.
			/// </summary>
        	global::System.Nullable< global::System.Int64 > Code { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'FederalTaxNr' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string FedTaxNr { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'TaxIdentNr' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string TaxIdentNr { get; }
		
			/// <summary>
			/// Ruft den Wert der Spalte 'CompanyGuid' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string CompanyGuid { get; }
    	}

		private IData _data;
		private global::Valvavel.Core.Persistence.IEntityContext _context;

		/// <summary>
		/// Konstruktor
		/// </summary>
    	private TaxDataSubsetQueryEntity()
			: this( null )
		{
		}
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="context">Kontext für Query Entity</param>
		private TaxDataSubsetQueryEntity( global::Valvavel.Core.Persistence.IEntityContext context )
		{
			_context = context;
		}

		#region IQueryEntityDataHandler Members

		global::Valvavel.Core.Persistence.IQueryEntityData global::Valvavel.Core.Persistence.IQueryEntityDataHandler.Data
		{
			get { return _data; }
			set { _data = ( IData )value; }
		}

		#endregion

		#region IQueryEntity Members


		global::Valvavel.Core.Persistence.IEntityContext global::Valvavel.Core.Persistence.IQueryEntity.Context
		{
			get { return _context; }
		}

		#endregion
		
		/// <summary>
		/// Ruft den Wert der Spalte 'GUID' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string Guid
        {
            get { return _data.Guid; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'Steuerart' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string TaxType
        {
            get { return _data.TaxType; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'Jahr' in der Tabelle 'TaxData' ab.
		/// </summary>
        public global::System.Nullable< global::System.Int64 > Year
        {
            get { return _data.Year; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'Code' in der Tabelle 'TaxData' ab.
		/// </summary>
        public global::System.Nullable< global::System.Int64 > Code
        {
            get { return _data.Code; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'FederalTaxNr' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string FedTaxNr
        {
            get { return _data.FedTaxNr; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'TaxIdentNr' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string TaxIdentNr
        {
            get { return _data.TaxIdentNr; }
		}
		
		/// <summary>
		/// Ruft den Wert der Spalte 'CompanyGuid' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string CompanyGuid
        {
            get { return _data.CompanyGuid; }
        }
		
		/// <summary>
		/// Lädt eine einzelne Entity mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="tAXTYPE">Wert des SQL-Parameters TAXTYPE.</param>
		/// <param name="yEAR">Wert des SQL-Parameters YEAR.</param>
		/// <param name="cOMPANYGUID">Wert des SQL-Parameters COMPANYGUID.</param>
		/// <param name="gUID">Wert des SQL-Parameters GUID.</param>
		/// <returns>Einzelne TaxDataSubsetQueryEntity-Instanz.</returns>
		public static TaxDataSubsetQueryEntity LoadEntitySelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate( string tAXTYPE, string yEAR, string cOMPANYGUID, string gUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.TAXTYPE, tAXTYPE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.YEAR, yEAR ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.COMPANYGUID, cOMPANYGUID ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.GUID, gUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxDataSubsetQueryEntity >().LoadEntity( p, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate );
		}
	
		/// <summary>
		/// Lädt einzelne oder mehrere Entities mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="tAXTYPE">Wert des SQL-Parameters TAXTYPE.</param>
		/// <param name="yEAR">Wert des SQL-Parameters YEAR.</param>
		/// <param name="cOMPANYGUID">Wert des SQL-Parameters COMPANYGUID.</param>
		/// <param name="gUID">Wert des SQL-Parameters GUID.</param>
		/// <returns>Liste von TaxDataSubsetQueryEntity-Instanzen</returns>
		public static global::System.Collections.Generic.IList< TaxDataSubsetQueryEntity > LoadEntitiesSelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate( string tAXTYPE, string yEAR, string cOMPANYGUID, string gUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.TAXTYPE, tAXTYPE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.YEAR, yEAR ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.COMPANYGUID, cOMPANYGUID ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.GUID, gUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxDataSubsetQueryEntity >().LoadEntities( p, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate );
		}

		/// <summary>
		/// Lädt eine einzelne Entity mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="tAXTYPE">Wert des SQL-Parameters TAXTYPE.</param>
		/// <param name="yEAR">Wert des SQL-Parameters YEAR.</param>
		/// <param name="cODE">Wert des SQL-Parameters CODE.</param>
		/// <param name="cOMPANYGUID">Wert des SQL-Parameters COMPANYGUID.</param>
		/// <returns>Einzelne TaxDataSubsetQueryEntity-Instanz.</returns>
		public static TaxDataSubsetQueryEntity LoadEntitySelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode( string tAXTYPE, string yEAR, string cODE, string cOMPANYGUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.TAXTYPE, tAXTYPE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.YEAR, yEAR ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.CODE, cODE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.COMPANYGUID, cOMPANYGUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxDataSubsetQueryEntity >().LoadEntity( p, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode );
		}
	
		/// <summary>
		/// Lädt einzelne oder mehrere Entities mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="tAXTYPE">Wert des SQL-Parameters TAXTYPE.</param>
		/// <param name="yEAR">Wert des SQL-Parameters YEAR.</param>
		/// <param name="cODE">Wert des SQL-Parameters CODE.</param>
		/// <param name="cOMPANYGUID">Wert des SQL-Parameters COMPANYGUID.</param>
		/// <returns>Liste von TaxDataSubsetQueryEntity-Instanzen</returns>
		public static global::System.Collections.Generic.IList< TaxDataSubsetQueryEntity > LoadEntitiesSelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode( string tAXTYPE, string yEAR, string cODE, string cOMPANYGUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.TAXTYPE, tAXTYPE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.YEAR, yEAR ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.CODE, cODE ) );
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.COMPANYGUID, cOMPANYGUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxDataSubsetQueryEntity >().LoadEntities( p, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode );
		}

		#region Nested types
		/// <summary>
		/// Enthält Infos zu den Spalten der Basistabelle TaxData.
		/// </summary>
		public sealed class Fields
		{
			private Fields()
			{
			}
		
			/// <summary>
			/// Ruft den Wert der Spalte 'GUID' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Guid 
			{
				get { return _guid; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'TaxType' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo TaxType 
			{
				get { return _taxType; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'Year' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Year 
			{
				get { return _year; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'Code' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Code 
			{
				get { return _code; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'FederalTaxNr' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo FedTaxNr 
			{
				get { return _fedTaxNr; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'TaxIdentNr' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo TaxIdentNr 
			{
				get { return _taxIdentNr; }
			}
			
			/// <summary>
			/// Ruft den Wert der Spalte 'CompanyGuid' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo CompanyGuid 
			{
				get { return _companyGuid; }
			}
		
			/// <summary>
			/// Liefert FieldInfo-Instanzen für alle Felder.
			/// </summary>
			public static global::System.Collections.Generic.IEnumerable< global::Valvavel.Core.Persistence.IFieldInfo > All
			{
				get { return _all; }
			}
		
			private static global::Valvavel.Core.Persistence.IFieldInfo _guid = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "Guid" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _taxType = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "TaxType" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _year = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "Year" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _code = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "Code" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _fedTaxNr = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "FedTaxNr" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _taxIdentNr = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "TaxIdentNr" );
			private static global::Valvavel.Core.Persistence.IFieldInfo _companyGuid = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxDataSubsetQueryEntity ), "CompanyGuid" );
			private static global::Valvavel.Core.Persistence.IFieldInfo[] _all = new global::Valvavel.Core.Persistence.IFieldInfo[] { _guid, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _companyGuid };
		}
		
		/// <summary>
		/// Enthält Infos zu den Parametern der Datenabfragen.
		/// </summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}
		
			/// <summary>
			/// Liefert ParameterInfos für Parameter "TAXTYPE".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo TAXTYPE
			{
				get { return _tAXTYPE; }
			}
			/// <summary>
			/// Liefert ParameterInfos für Parameter "YEAR".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo YEAR
			{
				get { return _yEAR; }
			}
			/// <summary>
			/// Liefert ParameterInfos für Parameter "COMPANYGUID".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo COMPANYGUID
			{
				get { return _cOMPANYGUID; }
			}
			/// <summary>
			/// Liefert ParameterInfos für Parameter "GUID".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo GUID
			{
				get { return _gUID; }
			}
			/// <summary>
			/// Liefert ParameterInfos für Parameter "CODE".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo CODE
			{
				get { return _cODE; }
			}
		
			private static global::Valvavel.Core.Persistence.IParameterInfo _tAXTYPE = new global::Valvavel.Core.Persistence.ParameterInfo( "TAXTYPE" );
			private static global::Valvavel.Core.Persistence.IParameterInfo _yEAR = new global::Valvavel.Core.Persistence.ParameterInfo( "YEAR" );
			private static global::Valvavel.Core.Persistence.IParameterInfo _cOMPANYGUID = new global::Valvavel.Core.Persistence.ParameterInfo( "COMPANYGUID" );
			private static global::Valvavel.Core.Persistence.IParameterInfo _gUID = new global::Valvavel.Core.Persistence.ParameterInfo( "GUID" );
			private static global::Valvavel.Core.Persistence.IParameterInfo _cODE = new global::Valvavel.Core.Persistence.ParameterInfo( "CODE" );
		}
		
		/// <summary>
		/// Enthält Infos zu den definierten Datenabfragen.
		/// </summary>
		public sealed class Selects
		{
			private Selects()
			{
			}
		
			/// <summary>
			/// Liefert SelectInfos für Datenabfrage "SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate".
			/// </summary>
			public static global::Valvavel.Core.Persistence.ISelectInfo SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate
			{
				get { return _selectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate; }
			}
			/// <summary>
			/// Liefert SelectInfos für Datenabfrage "SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode".
			/// </summary>
			public static global::Valvavel.Core.Persistence.ISelectInfo SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode
			{
				get { return _selectTaxDataQueryEntitiesWithTaxTypeSinceYearCode; }
			}
		
			private static global::Valvavel.Core.Persistence.ISelectInfo _selectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate = new global::Valvavel.Core.Persistence.SelectInfo( "SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate" );
			private static global::Valvavel.Core.Persistence.ISelectInfo _selectTaxDataQueryEntitiesWithTaxTypeSinceYearCode = new global::Valvavel.Core.Persistence.SelectInfo( "SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode" );
		}
		#endregion
	}
	/// <summary>
    /// Dies ist eine generierte Klasse zum Laden von Daten aus View v_TaxTypeSubset
    /// </summary>
    /// <remarks>
    /// Benötigte PrimaryKeys: 
    /// 
    /// Diese Klasse ist als Entity zum Abfragen von Entities verwendbar. Der Zugriff auf die Datenbank erfolgt nur lesend.
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Tallatix EntityDesigner", "3.0" )]
    public sealed class TaxTypeQueryEntity : global::Valvavel.Core.Persistence.IQueryEntity, global::Valvavel.Core.Persistence.IQueryEntityDataHandler
    {
	    /// <summary>
    	/// Schnittstelle zu den Daten der Entity TaxTypeQueryEntity.
    	/// </summary>
	    public interface IData : global::Valvavel.Core.Persistence.IQueryEntityData
    	{
			/// <summary>
			/// Ruft den Wert der Spalte 'TaxType' in der Tabelle 'TaxData' ab.
			/// </summary>
        	string TaxType { get; }
    	}

		private IData _data;
		private global::Valvavel.Core.Persistence.IEntityContext _context;

		/// <summary>
		/// Konstruktor
		/// </summary>
    	private TaxTypeQueryEntity()
			: this( null )
		{
		}
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="context">Kontext für Query Entity</param>
		private TaxTypeQueryEntity( global::Valvavel.Core.Persistence.IEntityContext context )
		{
			_context = context;
		}

		#region IQueryEntityDataHandler Members

		global::Valvavel.Core.Persistence.IQueryEntityData global::Valvavel.Core.Persistence.IQueryEntityDataHandler.Data
		{
			get { return _data; }
			set { _data = ( IData )value; }
		}

		#endregion

		#region IQueryEntity Members


		global::Valvavel.Core.Persistence.IEntityContext global::Valvavel.Core.Persistence.IQueryEntity.Context
		{
			get { return _context; }
		}

		#endregion
		
		/// <summary>
		/// Ruft den Wert der Spalte 'TaxType' in der Tabelle 'TaxData' ab.
		/// </summary>
        public string TaxType
        {
            get { return _data.TaxType; }
        }
		
		/// <summary>
		/// Lädt eine einzelne Entity mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="gUID">Wert des SQL-Parameters GUID.</param>
		/// <returns>Einzelne TaxTypeQueryEntity-Instanz.</returns>
		public static TaxTypeQueryEntity LoadEntitySelectTaxType( string gUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.GUID, gUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxTypeQueryEntity >().LoadEntity( p, Selects.SelectTaxType );
		}
	
		/// <summary>
		/// Lädt einzelne oder mehrere Entities mit der angegebenen Datenabfrage.
		/// </summary>
		/// <param name="gUID">Wert des SQL-Parameters GUID.</param>
		/// <returns>Liste von TaxTypeQueryEntity-Instanzen</returns>
		public static global::System.Collections.Generic.IList< TaxTypeQueryEntity > LoadEntitiesSelectTaxType( string gUID )
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection p = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			p.Add( new global::Valvavel.Core.Persistence.SqlParameter( Parameters.GUID, gUID ) );
			return new global::Valvavel.Core.Persistence.QueryEntityAccessor< TaxTypeQueryEntity >().LoadEntities( p, Selects.SelectTaxType );
		}

		#region Nested types
		/// <summary>
		/// Enthält Infos zu den Spalten der Basistabelle TaxData.
		/// </summary>
		public sealed class Fields
		{
			private Fields()
			{
			}		
			/// <summary>
			/// Ruft den Wert der Spalte 'TaxType' in der Tabelle "TaxData" ab.
			/// </summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo TaxType 
			{
				get { return _taxType; }
			}
		
			/// <summary>
			/// Liefert FieldInfo-Instanzen für alle Felder.
			/// </summary>
			public static global::System.Collections.Generic.IEnumerable< global::Valvavel.Core.Persistence.IFieldInfo > All
			{
				get { return _all; }
			}
		
			private static global::Valvavel.Core.Persistence.IFieldInfo _taxType = new global::Valvavel.Core.Persistence.FieldInfo( typeof( TaxTypeQueryEntity ), "TaxType" );
			private static global::Valvavel.Core.Persistence.IFieldInfo[] _all = new global::Valvavel.Core.Persistence.IFieldInfo[] { _taxType };
		}
		
		/// <summary>
		/// Enthält Infos zu den Parametern der Datenabfragen.
		/// </summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}		
			/// <summary>
			/// Liefert ParameterInfos für Parameter "GUID".
			/// </summary>
			public static global::Valvavel.Core.Persistence.IParameterInfo GUID
			{
				get { return _gUID; }
			}		
			private static global::Valvavel.Core.Persistence.IParameterInfo _gUID = new global::Valvavel.Core.Persistence.ParameterInfo( "GUID" );
		}
		
		/// <summary>
		/// Enthält Infos zu den definierten Datenabfragen.
		/// </summary>
		public sealed class Selects
		{
			private Selects()
			{
			}		
			/// <summary>
			/// Liefert SelectInfos für Datenabfrage "SelectTaxType".
			/// </summary>
			public static global::Valvavel.Core.Persistence.ISelectInfo SelectTaxType
			{
				get { return _selectTaxType; }
			}		
			private static global::Valvavel.Core.Persistence.ISelectInfo _selectTaxType = new global::Valvavel.Core.Persistence.SelectInfo( "SelectTaxType" );
		}
		#endregion
	}
}

#pragma warning restore 1591
