using System.Drawing;
using Tallatix.WizardFramework;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	/// <summary>
	/// Common base of the pages of the ELSTER database update assistant.
	/// </summary>
	public class ElsterDbUpdateAssistantPageBase : HeaderWizardPage
	{
		public ElsterDbUpdateAssistantPageBase()
		{
			Size = new Size(658, 488);
		}
	}
}
