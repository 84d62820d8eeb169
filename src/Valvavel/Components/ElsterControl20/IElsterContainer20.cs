/*
 * A dispatch-only COM interface, so late-bound hosts call the containers' members by name;
 * PrintPreview takes the parent window as an int.
 */
using System.Runtime.InteropServices;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>The COM interface of the 2.0 containers (ElsterTabContainer20, ElsterContainer20).</summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IElsterContainer20
	{
		void ShowHistory();
		void ShowOutbox();
		void SetDataPath(string dataPath);
		void SetAppId(string appId);
		void PrintPreview(string data, int parentWnd);
	}
}
