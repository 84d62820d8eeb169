namespace Tallatix.Lisa.Interfaces
{
	/// <summary>
	/// The internet update (COM ProgId Tallatix.InternetUpdate.Lisa): refreshes the help and news files of a feed folder.
	/// </summary>
	public interface ILisa2
	{
		void UpdateNewsForFeedDirectory(int flags, bool wait, string feedDirectory);
	}
}
