namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The header of a payload block (Nutzdatenblock) of an ELSTER object model document.
	/// </summary>
	public interface IElsterNutzdatenHeader
	{
		string NutzdatenTicket { get; }
	}
}
