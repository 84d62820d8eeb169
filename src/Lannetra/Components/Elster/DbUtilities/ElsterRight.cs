using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Information about access rights in Elster DB.
    /// </summary>
    public class ElsterRight
    {
        /// <summary>
        /// Returns true, if user has access rights.
        /// </summary>
        public bool HasElsterRights { get; set; }

        /// <summary>
        /// Explicit error text, which shall be shown to user, instead of default message.
        /// </summary>
        public string RightsBarrierText { get; set; }

        /// <summary>
        /// Returns id of active company to which the user shall have access.
        /// </summary>
        public string ActiveCompanyGuid { get; set; }

        /// <summary>
        /// Returns error code in error cases.
        /// </summary>
        public ElsterDbDeclarations.ErrorCode ErrCode { get; set; }

        /// <summary>
        /// Default error message.
        /// </summary>
        public static string DefaultErrorText = "Sie haben keine Berechtigung auf Daten der Firma \"{0}\" zuzugreifen, da diese passwortgeschützt sind oder Sie keine Zugriffsrechte für diese Firma haben. Bitte wenden Sie sich an den Supervisor dieses Tallatix Programmes.";

        /// <summary>
        /// Hint text for the ELSTAM change lists.
        /// </summary>
        public static string DefaultErrorTextElstamAenAbhList = "Die mandantenspezifischen Inhalte der Änderungsliste können Sie im jeweiligen Mandanten innerhalb Ihrer Lohnanwendung im Archiv ELSTAM Änderungslisten einsehen.";
    }
}
