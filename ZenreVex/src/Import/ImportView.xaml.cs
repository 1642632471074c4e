/*
 * Code-behind for the import control, whose only behaviour is toggling a menu item's submenu on
 * click.
 */
namespace ZenreVex.Import
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	///     Interaction logic for ImportView.xaml
	/// </summary>
	public partial class ImportView : UserControl
	{
		public ImportView()
		{
			InitializeComponent();
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Each click flips the flag, so a closed submenu opens and an open one closes.
			this.ImportMenuItem.IsSubmenuOpen = !this.ImportMenuItem.IsSubmenuOpen;
		}
	}
}
