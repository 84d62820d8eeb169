namespace Tallatix.Common.UI.PortalWindow
{
    /// <summary>
    /// Enumeration für Navigationszustände
    /// </summary>
    public enum NavigationState
    {
        /// <summary>
        /// Undefined is the default value (0), so it is the state before any navigation has
        /// happened.
        /// </summary>
        Undefined,
        Navigating,
        NavigationCompleted,
        NavigationError
    }
}
