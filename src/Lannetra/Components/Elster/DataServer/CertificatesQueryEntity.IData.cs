namespace Lannetra.Components.Elster.DataServer
{
	using Valvavel.Core.Persistence;

	public partial class CertificatesQueryEntity
	{
		/// <summary>
		/// Schnittstelle f³r den Instanzen-Typ der Daten-Verwaltung
		/// </summary>
		public partial interface IData : IQueryEntityData
		{
			/// <summary>
			/// &lt;Missing CERTIFICATES.KEY descriptor!&gt;
			/// </summary>
			string Key
			{
				// A string here, while the Key of CertificatesEntity is a long.
				get;
			}

			/// <summary>
			/// &lt;Missing CERTIFICATES.PATH descriptor!&gt;
			/// </summary>
			string PathToCertificate
			{
				get;
			}

			/// <summary>
			/// &lt;Missing CERTIFICATES.PASSWORD descriptor!&gt;
			/// </summary>
			string Password
			{
				// Read-only access to the stored certificate password.
				get;
			}

			/// <summary>
			/// &lt;Missing CERTIFICATES.FILENAME descriptor!&gt;
			/// </summary>
			string Filename
			{
				get;
			}

			/// <summary>
			/// &lt;Missing CERTIFICATES.NAME descriptor!&gt;
			/// </summary>
			string CertificateName
			{
				get;
			}

			/// <summary>
			/// &lt;Missing CERTIFICATES.VALUE descriptor!&gt;
			/// </summary>
			string Value
			{
				get;
			}
		}
	}
}
