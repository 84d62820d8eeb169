using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
    /// <summary>
    /// Layout must match the native structure byte for byte; structs default to sequential layout,
    /// so never reorder, insert or remove fields. With no CharSet set, strings marshal as ANSI, one
    /// byte per character.
    /// </summary>
    public struct Finanzamtsdaten
    {
        /// <summary>
        /// Mapped as a 4-byte unsigned integer; the native side uses this value to check which
        /// layout it is filling.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 version;  // Versionsnummer der Struktur - immer auf ERIC_FINANZAMTSDATEN_VERSION setzen

        /// <summary>
        /// SizeConst counts the terminating null, so each field holds SizeConst - 1 characters:
        /// here 5 bytes give four digits, as in the example 1234.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
        public string BUFA_NR;  // Bundesfinanzamtsnummer	1234

        /// <summary>
        /// Text longer than 30 characters is cut off when marshaled to native code, and characters
        /// outside the system ANSI code page may not round-trip.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string Finanzamtsname;               // z.B. "Finanzamt für Körperschaften"

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string Ergaenzung_FAName;       // zweite Zeile Finanzämtername, eventuell mit Ortsname

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string Strasse;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=6)]
        public string PLZ;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=25)]
        public string Ort;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string Telefon;             // Telefonnummer des Finanzamtes

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string FAX;                   // FAX-Nr. des Finanzamtes

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=6)]
        public string PLZ_Grosskunden;     // falls vorhanden

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=6)]
        public string PLZ_Postfach;         // falls vorhanden

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=11)]
        public string Postfach_Nr;          // falls vorhanden

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
        public string BLZ_1;           // BLZ des zuständigen Landesfinanzkontors	51500000

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)]
        public string Kontonummer_1;        // Kontonummer des zuständigen Landesfinanzkontors	90777008270

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string Bankbezeichnung_1;    // Bankbezeichnung des zuständigen Landesfinanzkontors

        /// <summary>
        /// 23 bytes hold 22 characters, the length of a German IBAN without spaces.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=23)]
        public string IBAN_1;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=12)]
        public string BIC_1;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
        public string Kontoinhaber_1_BUFA_NR;   // BUFA_NR des Kontoinhabers 3070

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)]
        public string BLZ_oertlich;    // BLZ des örtlich zuständigen Finanzamts (Bundesbank-BLZ)

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)]
        public string Kontonummer_oertlich;        // Kontonummer des örtlich zuständigen Finanzamts

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string Bankbezeichnung_oertlich;    // Bankbezeichnung des örtlich zuständigen Finanzamts

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=23)]
        public string IBAN_oertlich;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=12)]
        public string BIC_oertlich;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
        public string Kontoinhaber_oertlich_BUFA_NR;   // BUFA_NR des Kontoinhabers

        /// <summary>
        /// Larger buffers from here on; changing any SizeConst shifts every later field and
        /// corrupts the data read back.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=201)]
        public string Oeffnungszeiten;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=71)]
        public string EMail_Adresse;      // falls vorhanden

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=71)]
        public string URL;                // falls vorhanden

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=301)]
        public string Bemerkung;          // Freitext für beliebige Informationen

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
        public string Hauptstelle_BUFA_NR;                 // falls dieses Finanzamt Außenstelle ist

        /// <summary>
        /// Comma-separated text in a 60-character buffer; split it yourself, and expect an empty
        /// string when the office has no branches.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=61)]
        public string Hauptstelle_Aussenstellen;           // mit Komma getrennte Liste von Außenstellen
    }
}
