/*
 * View model for the splash screen that takes load-status and connection callbacks and exposes
 * Status and IsVisible with change notification. A lost connection swaps in a connecting message
 * and saves the previous status for reconnection to restore.
 */
using ClientServerCommon;
using Common;
using ZenreVex;

namespace CalsaLia
{
	public class SplashScreenViewModel : ObservableObject, ILoadStatusObserver, IConnectionObserver
	{
		private bool isVisible = true;
		public bool IsVisible
		{
			get { return isVisible; }
			set
			{
				isVisible = value;
				RaisePropertyChanged(nameof(IsVisible));
			}
		}

		private string status;
		public string Status
		{
			get { return status; }
			set
			{
				status = value;
				RaisePropertyChanged(nameof(Status));
			}
		}

		private string lastStatus;

		public void OnConnectionLost() {
			// Only one status is saved, so a second loss before reconnecting saves the connecting
			// message itself.
			lastStatus = Status;
			Status = "Connecting to server...";
		}

		/// <summary>
		/// Brings back the status the connecting message replaced.
		/// </summary>
		public void OnReconnected() {
			Status = lastStatus;
		}

		public void OnStatusChanged(string newStatus) {
			Status = newStatus;
		}

		public void OnStartupDialogOpened() {
			IsVisible = false;
		}

		public void OnStartupDialogClosed(bool success) {
			// A failed startup dialog leaves the splash screen hidden.
			IsVisible = success;
		}
	}
}
