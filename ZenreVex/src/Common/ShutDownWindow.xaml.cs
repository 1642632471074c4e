/*
 * Loads the shutdown window's XAML layout once, on construction.
 */
namespace ZenreVex.Common
{
	using System.Windows;

	public class ShutDownWindow : Window
	{
		private bool _contentLoaded;

		public ShutDownWindow()
		{
			InitializeComponent();
		}

		public void InitializeComponent()
		{
			if (!this._contentLoaded)
			{
				this._contentLoaded = true;
				Application.LoadComponent(this, new System.Uri("/ZenreVex;component/common/controls/customcontrols/shutdownwindow/shutdownwindow.xaml", System.UriKind.Relative));
			}
		}
	}
}
