// Stand-in for the maker's native NT print engine (COM library, namespace TalbeVel), which can't be had here.
namespace TalbeVel
{
	/// <summary>The print engine's base interface (no member of it is called).</summary>
	public interface IValvavelPrint2
	{
	}
}
