using System;
using Lannetra.Components.Telemetry;
using LxContextHelpManagerLib;
using System.Runtime.InteropServices;
using TelemetryField = Lannetra.Components.Telemetry.Field;
using TelemetryRecord = Lannetra.Components.Telemetry.Record;
using static Lannetra.Common.WebHelp.ProductHelpCallerFactory;

namespace Lannetra.Common.WebHelp
{
    [ComVisible(true)]
    [Guid("FF3A15D6-FBFC-4D5E-94C1-FB599E637B94")]
#if BETA
    [ProgId("Beta.Lannetra.Common.WebHelp.ProductHelpCaller")]
#else
    [ProgId("Lannetra.Common.WebHelp.ProductHelpCaller")]
#endif
    public class ProductHelpCaller
    {
        private static ProductHelpCaller _instance;
        public static ProductHelpCaller Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProductHelpCaller();
                }
                return _instance;
            }
        }

        private static bool _productInfoProviderSet = false;
        public ProductHelpCallerFactory.HelpTargetLocation ShowHelp(string chmFilePath, string target, bool isTargetHelpPage)
        {
            InitProductInfoProvider();
            var ret = HelpCaller.Instance.ShowHelp(chmFilePath, target, isTargetHelpPage);
            Telemetry.RecordHelpCall(chmFilePath, target, ret == HelpTargetLocation.Web);
            return ret;
        }

        private static void InitProductInfoProvider()
        {
            if (!_productInfoProviderSet)
            {
                StaticConfiguration.ProductInfoProvider = new ProductInfoProvider();
                _productInfoProviderSet = true;
            }
        }

        /// <summary>
        /// emulation of the deprecated HTMLHelp_A() function to open
        /// architectural documentation provided by the managed help framework
        /// </summary>
        /// <param name="hWndCaller">window handle of the caller (can be null)</param>
        /// <param name="chmFilePath">The chm file path</param>
        /// <param name="hhCommand">HHCommand code</param>
        /// <param name="data">the data (also window handle)</param>
        /// <returns>Returns 0 for success</returns>
        internal int HtmlHelpEmulation(IntPtr hWndCaller, string chmFilePath, int hhCommand, int data)
        {
            InitProductInfoProvider();
            return HelpCaller.Instance.HtmlHelpEmulation(hWndCaller, chmFilePath, hhCommand, data);
        }
    }
    internal class ProductInfoProvider : IProductInfoProvider
    {
        private ILXContextHelpManager _contextHelpManager;
        private ILXContextHelpManager ContextHelp
        {
            get
            {
                if (_contextHelpManager == null)
                {
                    _contextHelpManager = new LXContextHelpManagerClass();
                }
                return _contextHelpManager;
            }
        }
        public string GetMatNoForHelpCall()
        {
            var applicationNr = ContextHelp.GetApplicationValue("ApplicationNr");
            var materialNr = ContextHelp.GetApplicationValue("MaterialNr");
            if (String.IsNullOrEmpty(materialNr))
            {
                throw new InvalidOperationException("ContextHelp returns empty ApplicationNr and MaterialNr, ContextHelp not initialized?");
            }
            return String.IsNullOrEmpty(applicationNr) || applicationNr == materialNr ? materialNr : materialNr + ":" + applicationNr;
        }
        public string GetSmartLinkText()
        {
            return ContextHelp.ReplaceTags("product=#product#&version=#version#&application=#application#&components=#components#");
        }
    }
}
