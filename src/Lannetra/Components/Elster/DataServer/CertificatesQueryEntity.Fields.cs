namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	public partial class CertificatesQueryEntity
	{
		/// <summary>
		///Auflistung der verfuegbaren Felder dieser Entaeten-Klasse
		///</summary>
		public sealed class Fields
		{
			private Fields()
			{
			}

			/// <summary>
			/// Feld-Info f³r Feld 'Key'
			/// </summary>
			public static IFieldInfo Key
			{
				get
				{
					return _key;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'PathToCertificate'
			/// </summary>
			public static IFieldInfo PathToCertificate
			{
				get
				{
					return _pathToCertificate;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'Password'
			/// </summary>
			public static IFieldInfo Password
			{
				get
				{
					return _password;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'Filename'
			/// </summary>
			public static IFieldInfo Filename
			{
				get
				{
					return _filename;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'CertificateName'
			/// </summary>
			public static IFieldInfo CertificateName
			{
				get
				{
					return _certificateName;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'Value'
			/// </summary>
			public static IFieldInfo Value
			{
				get
				{
					return _value;
				}
			}

			/// <summary>
			/// All lists only the six certificate columns; this query entity has none of the
			/// reserve fields of CertificatesEntity.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}

			/// <summary>
			/// Unlike CertificatesEntity, where Key is a long, this entity reads Key as a string.
			/// </summary>
			private static IFieldInfo _key = new FieldInfo(typeof(CertificatesQueryEntity), "Key");
			private static IFieldInfo _pathToCertificate = new FieldInfo(typeof(CertificatesQueryEntity), "PathToCertificate");
			private static IFieldInfo _password = new FieldInfo(typeof(CertificatesQueryEntity), "Password");
			private static IFieldInfo _filename = new FieldInfo(typeof(CertificatesQueryEntity), "Filename");
			private static IFieldInfo _certificateName = new FieldInfo(typeof(CertificatesQueryEntity), "CertificateName");
			private static IFieldInfo _value = new FieldInfo(typeof(CertificatesQueryEntity), "Value");
			/// <summary>
			/// The array reads the six fields above, so it must stay below them, because static
			/// initializers run in text order.
			/// </summary>
			private static IFieldInfo[] _all = new IFieldInfo[] { _key, _pathToCertificate, _password, _filename, _certificateName, _value };
		}
	}
}
