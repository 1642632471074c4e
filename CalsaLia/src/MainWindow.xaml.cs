using System;
using System.Windows;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Telemetry;

namespace CalsaLia
{
	/// <summary>
	/// The program's window: the licence at the top left, an update at the bottom right, the
	/// screens in the middle (see MainWindowPanel). Closing it closes the program.
	/// </summary>
	public partial class MainWindow
	{
		public MainWindow()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Telemetric.TrackEvent(TeleEvents.MainWindowLoaded, TeleMetrics.ApplicationLoadingTimeSec, Loader.LoadingClock.Elapsed.TotalSeconds);
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			ApplicationHelper.ShutDown();
		}
	}
}
