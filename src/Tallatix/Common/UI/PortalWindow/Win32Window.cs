/*
 * Wraps a raw window handle as an IWin32Window, so a native window can act as a Windows Forms
 * owner.
 */
using System;
using System.Windows.Forms;

namespace Tallatix.Common.UI.PortalWindow
{
    internal class Win32Window : IWin32Window
    {
        private IntPtr _handle;

        public Win32Window(IntPtr handle)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }            
        }
   }
}
