// Stand-in for the maker's native NT print engine (COM library, namespace TalbeVel), which can't be had here.
namespace TalbeVel
{
	/// <summary>The data source of a print job, handed to the engine by the product (ElsterPrint).</summary>
	public interface IElsterPrint20
	{
	}
}
