// Stand-in for Janus Systems' WinForms controls (Janus.Windows.Common.Layouts), which can't be had here.
namespace Janus.Windows.Common.Layouts
{
	/// <summary>An object (an image, say) that a layout string names by its path.</summary>
	public class JanusLayoutReference
	{
		public JanusLayoutReference(string path)
		{
			Path = path;
		}

		public string Path { get; }
		public object Instance { get; set; }
	}
}
