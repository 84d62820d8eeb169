namespace Valvavel.Components.ElsterControl20
{
	/// <summary>The application and data folder a 2.0 print runs for.</summary>
	public interface IElsterContext
	{
		string AppId { get; }
		string DataPath { get; }
	}
}
