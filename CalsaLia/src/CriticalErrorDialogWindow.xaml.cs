using System.Windows;

namespace CalsaLia
{
	/// <summary>
	/// Tells the user of an error that ends the program (see App's unhandled exception handlers).
	/// </summary>
	public partial class CriticalErrorDialogWindow
	{
		public CriticalErrorDialogWindow()
		{
			InitializeComponent();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
