namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The success entry of an ERiC processing result.
	/// </summary>
	public interface IErfolgTyp
	{
	}
}
