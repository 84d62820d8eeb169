/*
 * Three browser targets with explicit values: Left, Right and ServiceCenter.
 */
namespace Tallatix.Common.UI.PortalWindow
{
    /// <exclude/> 
    public enum Browser
    {
        Left = 0,
        Right = 1,
        ServiceCenter = 2
    }   
}
