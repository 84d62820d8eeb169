namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The transfer header of an ELSTER object model document.
	/// </summary>
	public interface IElsterTransferHeader
	{
		string HerstellerId { get; }
		string TransferTicket { get; }
	}
}
