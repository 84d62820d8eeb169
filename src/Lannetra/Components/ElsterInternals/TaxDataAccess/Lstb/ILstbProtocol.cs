namespace Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb
{
	/// <summary>
	/// The stored protocol of an LStB tax case.
	/// </summary>
	public interface ILstbProtocol
	{
		/// <summary>
		/// True when a protocol is stored and carries a DTStatus code.
		/// </summary>
		bool ProtocolIsGivenAndValid { get; }

		/// <summary>
		/// What the protocol says.
		/// </summary>
		LstbProtocolState State { get; }
	}
}
