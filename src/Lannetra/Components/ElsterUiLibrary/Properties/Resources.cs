/*
 * Holds the German texts of the ELSTER dialogs as fixed properties, so no resource lookup or
 * culture switch applies. They fall into window titles, the prompt for an incomplete
 * configuration, the messages for an unreachable certificate, and a warning about storing the
 * password.
 */
namespace Lannetra.Components.ElsterUiLibrary.Properties
{
	/// <summary>The texts of the ELSTER dialogs.</summary>
	internal static class Resources
	{
		internal static string ElsterConfiguration => "ELSTER Konfiguration";
		internal static string ElsterDataTransmission => "ELSTER Datenübertragung";
		/// <summary>
		/// These texts form the prompt shown when data supplier or certificate are missing; the
		/// last one asks whether to start the configuration now.
		/// </summary>
		internal static string MissingConfigurationMainInstruction => "Die ELSTER Konfiguration ist noch nicht vollständig.";
		internal static string MissingConfigurationAccess1 => "Für die Übermittlung an die Finanzverwaltung werden die Angaben der ELSTER Konfiguration (Datenlieferant, Zertifikat) benötigt.";
		internal static string MissingConfigurationAccess2 => "Möchten Sie die ELSTER Konfiguration jetzt starten?";
		/// <summary>
		/// These texts cover a certificate that cannot be reached: the file named in the
		/// configuration was not found, with hints to check its path or settings.
		/// </summary>
		internal static string NoCertificateAccessMainInstruction => "Auf das Zertifikat kann nicht zugegriffen werden.";
		internal static string NoCertificateAccess1 => "Das in der ELSTER Konfiguration hinterlegte Zertifikat wurde nicht gefunden.";
		internal static string NoCertificateAccess2 => "Bitte prüfen Sie den Pfad zur Zertifikatsdatei.";
		internal static string NoCertificateAccess3 => "Bitte prüfen Sie die Angaben zum Zertifikat in der ELSTER Konfiguration.";
		/// <summary>
		/// These two texts are the variant for a security stick or signature card instead of a
		/// file.
		/// </summary>
		internal static string NoCertificateStickAccess1 => "Der Sicherheitsstick oder die Signaturkarte wurde nicht gefunden.";
		internal static string NoCertificateStickAccess2 => "Bitte schließen Sie den Sicherheitsstick an bzw. legen Sie die Signaturkarte ein und versuchen Sie es erneut.";
		/// <summary>
		/// This warning says that a stored password lets anyone with access to the computer
		/// transmit with the certificate.
		/// </summary>
		internal static string Sicherheitsrisisko => "Wenn Sie das Passwort speichern, kann jeder, der Zugang zu diesem Rechner hat, mit Ihrem Zertifikat Daten an die Finanzverwaltung übermitteln.";
	}
}
