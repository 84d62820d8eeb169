namespace Tallatix.Common.UI.PortalWindow
{
  /// <summary>
  /// Enthält die möglichen Zustände des PortalWindow-Objektes
  /// </summary>
  public enum PortalWindowState
  {
    /// <summary>
    /// Undefined is the default value (0). It is not the same as None, which is an explicit state
    /// where neither the portal nor the magnifier is shown.
    /// </summary>
    Undefined,

    /// <summary>
    /// Normalgröße
    /// </summary>
    Normal,
    /// <summary>
    /// Lupe wurde gedrückt
    /// </summary>
    Enlarged,
    /// <summary>
    /// Es wird weder das Portal angezeigt, noch die Lupe
    /// </summary>
    None
  }
}
