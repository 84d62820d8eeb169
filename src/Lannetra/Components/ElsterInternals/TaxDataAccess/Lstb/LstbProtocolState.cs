namespace Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb
{
	/// <summary>
	/// What the stored protocol of an LStB tax case says, read from its DTStatus code.
	/// </summary>
	public enum LstbProtocolState
	{
		/// <summary>No protocol stored yet.</summary>
		NoProtocol,

		/// <summary>DTStatus 1: the certificates were processed.</summary>
		ValidProtocol,

		/// <summary>DTStatus 2: processed with errors.</summary>
		ProtocolWithErrors,

		/// <summary>DTStatus 3: not yet processed when the protocol was fetched.</summary>
		ProtocolNotYetProcessed,

		/// <summary>Processed, some certificates rejected.</summary>
		ProtocolPartiallyAccepted,

		/// <summary>A protocol that is no XML or carries no DTStatus code.</summary>
		ProtocolWithInvalidTag
	}
}
