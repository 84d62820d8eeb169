/*
 * COM-visible contract that ProductHelpCallerFactory implements by forwarding both calls to the
 * shared ProductHelpCaller instance.
 */
using System;
using System.Runtime.InteropServices;

namespace Lannetra.Common.WebHelp
{
    [ComVisible(true)]
    [Guid("EEF7F87E-D8DC-4F81-96DA-7A57C0EADFA8")]
    public interface IProductHelpCallerFactory
    {
        /// <summary>
        /// The result reports where help opened; Web is logged as success.
        /// </summary>
        ProductHelpCallerFactory.HelpTargetLocation ShowHelp(string chmFileName, string target, bool isTargetHelpPage);
        void HtmlHelpEmulation(IntPtr hWndCaller, string chmFilePath, int HhCommand, int data);
    }
}
