/*
 * Declares a COM-visible interface with two parameterless methods, each carrying a DispId; its
 * interface type is IUnknown-based rather than dispatch-based, so COM clients bind to it through
 * its vtable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Tallatix.Components.ElsterControl
{
	/// <summary>
	/// IElsterTabContainer
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed.")]
	[ComVisible(true), Guid("B1C20D0C-4E8C-47AA-8DD3-0B8CFD5A9BFB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IElsterTabContainer
	{
		[DispId(1)]
		void ShowHistory();

		[DispId(2)]
		void ShowOutbox();
	}
}
