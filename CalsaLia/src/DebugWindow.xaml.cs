/*
 * Code-behind for a debug window that loads its XAML layout and keeps the main window passed to
 * its constructor.
 */
using System.Windows;

namespace CalsaLia {
	public partial class DebugWindow {
		private readonly MainWindow mainWindow;

		public DebugWindow(MainWindow mainWindow) {
			InitializeComponent();
			this.mainWindow = mainWindow;
		}

		private void Button1_Click(object sender, RoutedEventArgs e) {

		}

		private void Button2_Click(object sender, RoutedEventArgs e) {

		}
	}
}
