namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>The product's own dialog icons.</summary>
	public enum AllIcons
	{
		ELSTER_Large
	}
}
