/*
 * Close modes with explicit values: Dialog (0), View (1), Undefined (2).
 */
namespace Tallatix.Common.UI.PortalWindow
{
    public enum CloseMode
    {
        Dialog = 0,
        View = 1,
        Undefined = 2
    }
}
