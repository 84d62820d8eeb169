// Stand-in for the maker's diagnostics interfaces Valvavel.Core.Common.Diagnostics (outside code): what a diagnostics UI may ask its caller.
namespace Valvavel.Core.Common.Diagnostics
{
	public interface ILxDiagnosticCallback
	{
		object Get(string key);
	}
}
