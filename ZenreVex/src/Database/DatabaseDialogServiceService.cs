/*
 * Shows the database selection dialog modally and returns what the user chose. The view model's
 * success and cancel events record the window's dialog result and close the window. Once
 * ShowDialog returns, only a recorded true yields the view model's result, and anything else
 * yields null.
 */
namespace ZenreVex.Database
{
	public class DatabaseDialogServiceService : IDatabaseDialogService
	{
		#region Methods

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DatabaseDialogResult ShowDialog(global::Common.ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string initialDatabase, bool isStartupDialog, bool allowCreateDatabse, IDatabaseFilter iDatabaseFilter = null)
		{
			var viewModel = new DatabaseDialogViewModel(initialServerConnection, initialDatabase, allowedDatabaseTypes, allowCreateDatabse, isStartupDialog, iDatabaseFilter);

			var wnd = new DatabaseDialogWindow()
			{
				DataContext = viewModel
			};

			// A startup dialog is centered on screen; any other opens beside the mouse pointer,
			// fitted to its monitor.
			if (isStartupDialog)
			{
				wnd.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			}
			else
			{
				global::Common.WindowPositionHelper.SetToOpenNearMouseToFitMonitor(wnd, 0d, 0d);
			}

			viewModel.DialogSuccess += delegate
			{
				PopupHudEditor.DialogService.SetDialogResult(wnd, true);

				wnd.Close();
			};
			viewModel.DialogCanceled += delegate
			{
				PopupHudEditor.DialogService.SetDialogResult(wnd, false);

				wnd.Close();
			};

			wnd.ShowDialog();

			var result = PopupHudEditor.DialogService.GetDialogResult(wnd);

			if (result == true)
			{
				return viewModel.DialogResult;
			}
			else
			{
				return null;
			}
		}
		#endregion Methods
	}
}
