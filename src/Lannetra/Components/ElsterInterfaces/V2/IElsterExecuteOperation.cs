/*
 * Each operation comes in three overloads that take the tax case as a string, an XmlDocument or an
 * XDocument. All of them return an IProcessResult, whose ErrorCode and ErrorText carry the outcome
 * and whose ServerResult and ServerAnswer are untyped objects.
 */
using System.Xml;
using System.Xml.Linq;

namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// Validates, previews and sends a tax case through ERiC.
	/// </summary>
	public interface IElsterExecuteOperation
	{
		IProcessResult ElsterSend(string taxCase);
		IProcessResult ElsterValidate(string taxCase);
		IProcessResult ElsterPreview(string taxCase, string pdfPathName);
		IProcessResult ElsterSend(XmlDocument taxCase);
		IProcessResult ElsterValidate(XmlDocument taxCase);
		IProcessResult ElsterPreview(XmlDocument taxCase, string pdfPathName);
		IProcessResult ElsterSend(XDocument taxCase);
		IProcessResult ElsterValidate(XDocument taxCase);
		IProcessResult ElsterPreview(XDocument taxCase, string pdfPathName);
	}
}
