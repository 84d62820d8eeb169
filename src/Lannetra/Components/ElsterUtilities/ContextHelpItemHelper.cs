using LxContextHelpManagerLib;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// What the context help holds for a dialog: whether a help item is registered for it, and whether an
	/// "Engel" (a notice that can block the dialog's actions) is active for it.
	/// </summary>
	public class ContextHelpItemHelper
	{
		public string Id { get; private set; }
		public bool IsHelpItem { get; private set; }
		public bool IsActiveEngel { get; private set; }

		/// <summary>
		/// The context help's entry for the dialog id (application value "HelpItem.ID", "Engel.ID": "1" = set);
		/// null without a help manager.
		/// </summary>
		public static ContextHelpItemHelper Create(ILXContextHelpManager manager, string dialogId)
		{
			if (manager == null)
			{
				return null;
			}
			return new ContextHelpItemHelper
			{
				Id = dialogId,
				IsHelpItem = manager.GetApplicationValue("HelpItem." + dialogId) == "1",
				IsActiveEngel = manager.GetApplicationValue("Engel." + dialogId) == "1"
			};
		}
	}
}
