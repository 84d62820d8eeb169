// Stand-in for the BLZ database lxblz50 (a COM library of the maker's, outside this project): the interface of
// its class LxBLZ with the members the components call.
namespace lxblz50
{
	public interface LxBLZ
	{
		/// <summary>The BIC of the bank with this bank code; empty where unknown.</summary>
		string BICForBlz(int blz);

		/// <summary>The name of the bank with this bank code; empty where unknown.</summary>
		string NameForBlz(int blz);
	}
}
