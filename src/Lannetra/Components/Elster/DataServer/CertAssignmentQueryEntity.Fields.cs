namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	public partial class CertAssignmentQueryEntity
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
			/// Feld-Info f³r Feld 'CertificateKey'
			/// </summary>
			public static IFieldInfo CertificateKey
			{
				get
				{
					return _certificateKey;
				}
			}

			/// <summary>
			/// Feld-Info f³r Feld 'CompanyGuid'
			/// </summary>
			public static IFieldInfo CompanyGuid
			{
				get
				{
					return _companyGuid;
				}
			}

			/// <summary>
			/// All lists both field infos in the order CertificateKey, CompanyGuid, the same order
			/// as the fields below.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}

			/// <summary>
			/// Each FieldInfo names a property of CertAssignmentQueryEntity by string, so renaming
			/// that property without changing the string here breaks the match.
			/// </summary>
			private static IFieldInfo _certificateKey = new FieldInfo(typeof(CertAssignmentQueryEntity), "CertificateKey");
			private static IFieldInfo _companyGuid = new FieldInfo(typeof(CertAssignmentQueryEntity), "CompanyGuid");
			/// <summary>
			/// The array is built from the two fields above, so it must stay below them; static
			/// initializers run in text order and would otherwise copy nulls.
			/// </summary>
			private static IFieldInfo[] _all = new IFieldInfo[] { _certificateKey, _companyGuid };
		}
	}
}
