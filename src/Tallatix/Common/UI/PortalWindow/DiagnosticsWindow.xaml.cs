/*
 * WPF window that shows diagnostics by binding its XAML to the view model passed to the
 * constructor.
 */
using System.Windows;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Interaction logic for DiagnosticsWindow.xaml
	/// </summary>
	internal partial class DiagnosticsWindow : Window
	{
		public DiagnosticsWindow(DiagnosticsWindowViewModel viewModel)
		{
			InitializeComponent();
			DataContext = viewModel;
		}
	}
}
