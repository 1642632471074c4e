/*
 * Code-behind for the splash window: its button shuts the application down, and once the window
 * has loaded it calls InitM on itself.
 */
using Common;
using ZenreVex.Common;
using System.Windows;

namespace CalsaLia
{
	/// <summary>
	/// Interaction logic for SplashScreen.xaml
	/// </summary>
	public partial class SplashScreen : Window
	{
		public SplashScreen() {
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			ApplicationHelper.ShutDown();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			this.InitM();
		}
	}
}
