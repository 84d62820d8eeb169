using System;
using System.Runtime.InteropServices;

namespace Lannetra.Common.WebHelp
{
    /// <summary>
    /// This is a facade default constructor class for help call requests from VB6 programs only.
    /// When VB6 callers see the interface class with the NoClassObject attribute,
    /// they cannot just "new" the implementation class, because no ClassObject is available for them
    /// and there is no default constructor.
    /// In our .NET world we should rely on the proper C# default constructor: the VB6 callers
    /// can use the C# class instead of its interface and thus can "new" it properly.
    /// Frequent hyperlinks to HtmlHelp are opened by COM calls to the deprecated family of methods HtmlHelp_A
    /// using the class ProductHelpCaller. This class implements the interface IProductHelpCallerFactory
    /// to react on these frequent calls.
    ///
    /// </summary>
    [ComVisible(true)]
    [Guid("002A2AA9-8AC0-430B-8703-61E0EE77FA9C")]
#if BETA
    [ProgId("Beta.Lannetra.Common.WebHelp.ProductHelpCallerFactory")]
#else
    [ProgId("Lannetra.Common.WebHelp.ProductHelpCallerFactory")]
#endif
    public class ProductHelpCallerFactory : IProductHelpCallerFactory
    {
        [ComVisible(true)]
        [Guid("FFC30C46-BE33-4687-B58A-9B9AACDC2373")]
        public enum HelpTargetLocation
        {
            Unknown = 0,
            Web = 1,
            Local = 2,
        }

        /// <summary>
        /// Shows the specified help target starting from the specified chm.
        /// </summary>
        /// <param name="chmFileName">Name of the help file to start from (without extension)</param>
        /// <param name="target">name of the target to open, in the file that is specified
        /// by plain text (where the first html header is targeted)
        /// and in a smart link (target=&lt;any&gt;)
        /// Help file: A reference to a topic in another help file, specified in the following format:
        /// [file name]::[path][file name][#identifier]
        /// For example, to open TOPIC.HTM in HELPSAMP.CHM, which is in the same directory as
        /// the current help file, use the following command:
        /// Window.open("ms-its:helpsamp.chm::\topic.htm")
        /// Here is some sample JavaScript for executing the same topic in Microsoft Internet Explorer:
        /// Window.open(<code>"mk:@MSITStore:C:\WINDOWS\NETHELP\HELPSAMP.CHM::/samples_vb.htm"</code>)
        /// </param>
        /// <param name="isTargetHelpPage">indicates whether the target is a page that has been
        /// created to make ContextHelp easy. Actually this means that
        /// the first line could be the title.
        /// Used only for wraming purposes, because this class will wrap non help pages into smart links that
        /// must been provided for help pages that were not specially designed for contghelp at least.</param>
        public HelpTargetLocation ShowHelp(string chmFileName, string target, bool isTargetHelpPage)
        {
            return ProductHelpCaller.Instance.ShowHelp(chmFileName, target, isTargetHelpPage);
        }

        public void HtmlHelpEmulation(IntPtr hWndCaller, string chmFilePath, int HhCommand, int data)
        {
            ProductHelpCaller.Instance.HtmlHelpEmulation(hWndCaller, chmFilePath, HhCommand, data);
        }
    }
}
