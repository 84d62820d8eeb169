/*
 * Defines a COM-visible contract, exposed through IUnknown with fixed dispatch ids, for checking
 * tax cases against a data server handed to Init and for showing a notification.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallatix.Elster.DataServer
{
	[ComVisible(true)]
	[Guid("E63FD50A-0E98-4C0C-9BD8-942FAEA1111F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILstbStateChecker
	{
		[DispId(1)]
		void Init(IElsterDataServer elsterDataServer);

		[DispId(2)]
		bool NeedToShowNotification { get; }

		[DispId(3)]
		bool CheckTaxCases();

		[DispId(4)]
		void ShowNotification(IntPtr parentWnd, bool modal);

		[DispId(5)]
		bool IsLstbStateErrorCase(Guid guid);
	}
}
