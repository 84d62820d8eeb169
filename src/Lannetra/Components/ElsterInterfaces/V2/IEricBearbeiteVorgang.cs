namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The processing result of ERiC: success, rule errors, notes and transfers.
	/// </summary>
	public interface IEricBearbeiteVorgang
	{
		object[] Items();
	}
}
