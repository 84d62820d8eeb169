namespace Tallatix.Elster.DataServer
{
  /// <summary>
    /// Contains a barrier text for the given error code
    /// </summary>
    public class ElsterRight
    {
        /// <summary>Constant string for the Tallatix access error without password for the Elster database</summary>
        public static string DefaultErrorText = @"Sie haben keine Berechtigung auf Daten der Firma ""{0}"" zuzugreifen, da diese passwortgeschützt sind oder Sie keine Zugriffsrechte für diese Firma haben. Bitte wenden Sie sich an den Supervisor dieses Tallatix Programmes.";

        /// <summary>Constant string for the Tallatix access error ELSTAM Änderungslisten Abruf ohne Passwort</summary>
        public static string DefaultErrorTextElstamAenAbhList = @"Die mandantenspezifischen Inhalte der Änderungsliste können Sie im jeweiligen Mandanten innerhalb Ihrer Lohnanwendung im Archiv ELSTAM Änderungslisten einsehen.";

        /// <summary>
        /// Gets or sets the active company guid from the given Tallatix application id.
        /// </summary>
        public string ActiveCompanyGuid { get; set; }

        /// <summary>
        /// Gets or sets true, if the Tallatix supervisor settings allow access to actual Tallatix database.
        /// </summary>
        public bool HasElsterRights { get; set; }

        /// <summary>
        /// Gets or sets the barrier text which explains why access to data is blocked by Tallatix settings.
        /// </summary>
        public string RightsBarrierText { get; set; }

        /// <summary>
        /// Gets or sets the error code for tallatix rights analyzes.
        /// </summary>
        public ErrorCode ErrCode { get; set; }
    }
} // end namespace Tallatix.Elster.DataServer
