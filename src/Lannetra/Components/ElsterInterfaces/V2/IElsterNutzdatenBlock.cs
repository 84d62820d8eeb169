namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// A payload block (Nutzdatenblock) of an ELSTER object model document.
	/// </summary>
	public interface IElsterNutzdatenBlock
	{
		IElsterNutzdatenHeader NutzdatenHeader { get; }
	}
}
