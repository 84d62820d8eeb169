namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// A rule error of an ERiC processing result.
	/// </summary>
	public interface IFehlerRegelpruefungTyp
	{
		string NutzdatenTicket { get; }
		string FachlicheFehlerId { get; }
		string Text { get; }
	}
}
