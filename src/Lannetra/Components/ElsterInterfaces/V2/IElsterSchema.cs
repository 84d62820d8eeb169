namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// A tax case as an object of the ELSTER XML schema (ElsterXmlLibrary).
	/// </summary>
	public interface IElsterSchema
	{
	}
}
