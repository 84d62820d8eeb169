using System.Xml;

namespace Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb
{
	/// <summary>
	/// Reads the state of an LStB protocol (namespace http://www.elster.de/2002/XMLSchema) from the code of its
	/// DTStatus element: 1 processed, 2 processed with errors, 3 not yet processed.
	/// </summary>
	public class LstbProtocolProvider : ILstbProtocol
	{
		private const string ElsterNamespace = "http://www.elster.de/2002/XMLSchema";

		private LstbProtocolProvider(LstbProtocolState state)
		{
			State = state;
		}

		public static LstbProtocolProvider Create(string protocol)
		{
			return new LstbProtocolProvider(ReadState(protocol));
		}

		public LstbProtocolState State { get; }

		/// <summary>
		/// The protocol itself, or null when none is stored.
		/// </summary>
		public ILstbProtocol Protocol
		{
			get { return State == LstbProtocolState.NoProtocol ? null : this; }
		}

		public bool ProtocolIsGivenAndValid
		{
			get { return State != LstbProtocolState.NoProtocol && State != LstbProtocolState.ProtocolWithInvalidTag; }
		}

		private static LstbProtocolState ReadState(string protocol)
		{
			if (string.IsNullOrEmpty(protocol))
			{
				return LstbProtocolState.NoProtocol;
			}
			var document = new XmlDocument();
			try
			{
				document.LoadXml(protocol);
			}
			catch (XmlException)
			{
				return LstbProtocolState.ProtocolWithInvalidTag;
			}
			var namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("ns", ElsterNamespace);
			var code = document.SelectSingleNode("ns:Elster/ns:DatenTeil//ns:Protokoll//ns:DTStatus/@code", namespaces);
			switch (code == null ? null : code.Value)
			{
				case "1":
					return LstbProtocolState.ValidProtocol;
				case "2":
					return LstbProtocolState.ProtocolWithErrors;
				case "3":
					return LstbProtocolState.ProtocolNotYetProcessed;
				default:
					return LstbProtocolState.ProtocolWithInvalidTag;
			}
		}
	}
}
