/*
 * Lets COM clients set the dialog's app id, data path and protocol, and show it modally for a GUID
 * list of stored cases or for preview objects.
 */
using System;
using System.Collections.ObjectModel;

namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>The document dialog as COM clients see it.</summary>
	public interface IElsterUi
	{
		string AppId { get; set; }
		string DataPath { get; set; }
		string ProtocolXml { get; set; }
		void ShowModal(IntPtr parentWindow, string guidList, object dataServerIn);
		void ShowModalPreview(IntPtr parentWindow, Collection<PreviewObject> dataList);
	}
}
