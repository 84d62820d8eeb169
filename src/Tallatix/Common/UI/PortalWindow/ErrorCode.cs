/*
 * Error codes with explicit values, one per failing step, from InitializeComponent to
 * BusinessPlatformCreation.
 */
namespace Tallatix.Common.UI.PortalWindow
{
    /// <exclude/> 
    public enum ErrorCode
    {       
        InitializeComponent = 0,
        NavigateToUrl = 1,
        OnNavigateErrorOffline = 2,
        OnNavigateErrorOnline = 3,
        BusinessPlatformCreation = 4
    }   
}
