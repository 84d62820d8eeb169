using Lannetra.Components.Elster.DbDeclarations;
using TalbeVel;

namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>
	/// A print job for the NT print engine: the cases (GUID list), their data server, the action and the data
	/// and protocol to print.
	/// </summary>
	public class ElsterPrint : IElsterPrint20
	{
		public ElsterPrint(string guidList, object dataServer)
		{
			GuidList = guidList;
			DataServer = dataServer;
		}

		public string GuidList { get; }
		public object DataServer { get; }
		public ElsterDbDeclarations.PrintActionType ActionType { get; private set; }
		public string PrintData { get; private set; }
		public string ProtocolXml { get; private set; }

		public void SetActionType(int actionType)
		{
			ActionType = (ElsterDbDeclarations.PrintActionType)actionType;
		}

		public void SetPrintData(string printData)
		{
			PrintData = printData;
		}

		public void SetProtocolXml(string protocolXml)
		{
			ProtocolXml = protocolXml;
		}
	}
}
