namespace Lannetra.Components.Elster.DataServer
{
	using System;

	using Valvavel.Core.Persistence;

	public partial class CertificatesEntity
	{
		/// <summary>
		/// Schnittstelle f³r den Instanzen-Typ der Daten-Verwaltung
		/// </summary>
		public partial interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
		{
			/// <summary>
			/// Index
			/// </summary>
			long Key
			{
				get;
				// Key is the index of the row; ResetKey sets it to 0.
				set;
			}

			/// <summary>
			/// Speicherpfad des Zertifikats.
			/// </summary>
			string PathToCertificate
			{
				get;
				set;
			}

			/// <summary>
			/// Password zum entschluesseln des Zertifikats.
			/// </summary>
			string Password
			{
				get;
				// The password is kept as a plain string next to the path and file name of the
				// certificate.
				set;
			}

			/// <summary>
			/// Dateiname des Zertifikats.
			/// </summary>
			string Filename
			{
				get;
				set;
			}

			/// <summary>
			/// Name des Zertifikats oder Benutzers.
			/// </summary>
			string CertificateName
			{
				get;
				set;
			}

			/// <summary>
			/// Inhalt des geoeffnetten Zertifikats.
			/// </summary>
			string Value
			{
				get;
				// Holds the content of the opened certificate as a string.
				set;
			}

			string ReserveText1
			{
				get;
				set;
			}

			string ReserveText2
			{
				get;
				set;
			}

			string ReserveText3
			{
				get;
				set;
			}

			/// <summary>
			/// Nullable, yet the Reset methods in CertificatesEntity write 0 and not null.
			/// </summary>
			long? ReserveInt1
			{
				get;
				set;
			}

			long? ReserveInt2
			{
				get;
				set;
			}

			long? ReserveInt3
			{
				get;
				set;
			}

			/// <summary>
			/// Nullable, yet the Reset methods in CertificatesEntity write false and not null.
			/// </summary>
			bool? ReserveBool1
			{
				get;
				set;
			}

			bool? ReserveBool2
			{
				get;
				set;
			}

			bool? ReserveBool3
			{
				get;
				set;
			}
		}
	}
}
