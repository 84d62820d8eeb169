/*
 * Declares a COM-visible contract, reached through IUnknown, for a checker that takes a data
 * server in Init, checks tax cases, reports whether a notification is needed, shows it under a
 * parent window and tests a Guid for an error case.
 */
using System;
using System.Runtime.InteropServices;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.Elster.DataProvider;

namespace Lannetra.Components.Elster.LstbStateChecker
{
    /// <summary>
    /// Interface für den LSTB State Checker.
    /// </summary>
    [Guid("AB47B732-8296-416A-B196-3FB62DEACB39")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILstbStateChecker
    {
        [DispId(1)]
        void Init(IDataServer elsterDataServer);

        [DispId(2)]
        bool NeedToShowNotification { get; }

        [DispId(3)]
        bool CheckTaxCases();

        /// <summary>
        /// parentWnd carries a native window handle as IntPtr so it can pass across the COM
        /// boundary.
        /// </summary>
        [DispId(4)]
        void ShowNotification(IntPtr parentWnd, bool modal);

        [DispId(5)]
        bool IsLstbStateErrorCase(Guid guid);
    }
}
