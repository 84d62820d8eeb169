namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	public partial class CertificatesEntity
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
			/// Feld-Info f³r Feld 'ReserveText1'
			/// </summary>
			public static IFieldInfo ReserveText1
			{
				get
				{
					return _reserveText1;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveText2'
			/// </summary>
			public static IFieldInfo ReserveText2
			{
				get
				{
					return _reserveText2;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveText3'
			/// </summary>
			public static IFieldInfo ReserveText3
			{
				get
				{
					return _reserveText3;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveInt1'
			/// </summary>
			public static IFieldInfo ReserveInt1
			{
				get
				{
					return _reserveInt1;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveInt2'
			/// </summary>
			public static IFieldInfo ReserveInt2
			{
				get
				{
					return _reserveInt2;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveInt3'
			/// </summary>
			public static IFieldInfo ReserveInt3
			{
				get
				{
					return _reserveInt3;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveBool1'
			/// </summary>
			public static IFieldInfo ReserveBool1
			{
				get
				{
					return _reserveBool1;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveBool2'
			/// </summary>
			public static IFieldInfo ReserveBool2
			{
				get
				{
					return _reserveBool2;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'ReserveBool3'
			/// </summary>
			public static IFieldInfo ReserveBool3
			{
				get
				{
					return _reserveBool3;
				}
			}

			/// <summary>
			/// All returns every field info of CertificatesEntity, fifteen in all, in the same
			/// order as the properties of the entity.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}

			/// <summary>
			/// Each string must match the property name on CertificatesEntity exactly; a typo or a
			/// rename on one side only breaks the match between them.
			/// </summary>
			private static IFieldInfo _key = new FieldInfo(typeof(CertificatesEntity), "Key");
			private static IFieldInfo _pathToCertificate = new FieldInfo(typeof(CertificatesEntity), "PathToCertificate");
			/// <summary>
			/// Password holds the password that opens the certificate, so anything that walks All,
			/// such as a copy or a log, also reaches this value.
			/// </summary>
			private static IFieldInfo _password = new FieldInfo(typeof(CertificatesEntity), "Password");
			private static IFieldInfo _filename = new FieldInfo(typeof(CertificatesEntity), "Filename");
			private static IFieldInfo _certificateName = new FieldInfo(typeof(CertificatesEntity), "CertificateName");
			/// <summary>
			/// Value holds the content of the opened certificate, next to its path, file name and
			/// password.
			/// </summary>
			private static IFieldInfo _value = new FieldInfo(typeof(CertificatesEntity), "Value");
			private static IFieldInfo _reserveText1 = new FieldInfo(typeof(CertificatesEntity), "ReserveText1");
			private static IFieldInfo _reserveText2 = new FieldInfo(typeof(CertificatesEntity), "ReserveText2");
			private static IFieldInfo _reserveText3 = new FieldInfo(typeof(CertificatesEntity), "ReserveText3");
			/// <summary>
			/// The three ReserveInt fields are nullable longs, while their Reset methods set them
			/// to 0 and not to null.
			/// </summary>
			private static IFieldInfo _reserveInt1 = new FieldInfo(typeof(CertificatesEntity), "ReserveInt1");
			private static IFieldInfo _reserveInt2 = new FieldInfo(typeof(CertificatesEntity), "ReserveInt2");
			private static IFieldInfo _reserveInt3 = new FieldInfo(typeof(CertificatesEntity), "ReserveInt3");
			/// <summary>
			/// The three ReserveBool fields are nullable bools, while their Reset methods set them
			/// to false and not to null.
			/// </summary>
			private static IFieldInfo _reserveBool1 = new FieldInfo(typeof(CertificatesEntity), "ReserveBool1");
			private static IFieldInfo _reserveBool2 = new FieldInfo(typeof(CertificatesEntity), "ReserveBool2");
			private static IFieldInfo _reserveBool3 = new FieldInfo(typeof(CertificatesEntity), "ReserveBool3");
			/// <summary>
			/// The array reads the fields above, so it must stay last; static initializers run in
			/// text order, and moving it up would fill it with nulls.
			/// </summary>
			private static IFieldInfo[] _all = new IFieldInfo[] { _key, _pathToCertificate, _password, _filename, _certificateName, _value, _reserveText1, _reserveText2, _reserveText3, _reserveInt1, _reserveInt2, _reserveInt3, _reserveBool1, _reserveBool2, _reserveBool3 };
		}
	}
}
