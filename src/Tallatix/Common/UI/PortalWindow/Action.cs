/*
 * Action codes with fixed explicit values, from None (0) to Send (6).
 */
namespace Tallatix.Common.UI.PortalWindow
{
    /// <exclude/> 
    public enum Action
    {       
        None = 0,
        Back = 1, 
        Home = 2, 
        Forward = 3, 
        Content = 4, 
        Print = 5,
        Send = 6
    }   
}
