/*
 * Opens a filter test window with its view model, sized and placed near the mouse. It starts the
 * first hand search right away.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.FilterEditor
{
    public class TestFilterSevice
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowTest(Filter filter)
		{
			if (filter == null)
			{
				throw new ArgumentNullException(nameof(filter));
			}
			var viewModel = new TestFilterViewModel(filter);
			var window = new TestFilterWindow()
			{
				DataContext = viewModel
			}.SetToOpenNearMouseToFitMonitor();
			window.Height = 700;
			window.Show();
			// Runs after Show, so the first search starts once the window is already visible.
			viewModel.FindMoreHandsCommand.Execute(null);
			// When the window closes, GCHelper.CollectAndLog is called once for it.
			window.Closed += (sender, args) => GCHelper.CollectAndLog();
		}
    }
}
