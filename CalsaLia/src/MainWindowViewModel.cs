using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Input;
using ClientServerCommon;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using ZenreVex.RangeResearch;
using ZenreVex.Replayer;
using ZenreVex.ViewModel;

namespace CalsaLia
{
	/// <summary>
	/// The main window's screens, each through its own view model, with the licence the server
	/// answered and the update it offers.
	/// </summary>
	public class MainWindowViewModel : ObservableObject
	{
		private bool isDownloadingUpdate;
		private MultiEntity selectedProfile;

		public MainWindowViewModel()
		{
			Import = new ImportViewModel();
			PlayersList = new PlayersListViewModel();
			Reports = new ReportsWindowViewModel();
			RangeResearch = new RangeReportViewModel(new RangeReport { Id = IdHelper.GenerateUniqueId(), Name = "Range report" });
			EditableProfiles = EditableOf<HudProfile>().Concat(EditableOf<PopupProfile>()).ToList();
			OpenEditorCommand = new RelayCommand(OpenEditor, () => SelectedProfile != null);
			OpenReplayerCommand = new RelayCommand(OpenReplayer);
			DownloadUpdateCommand = new RelayCommand(DownloadUpdate, () => IsUpdateAvailable && !isDownloadingUpdate);
		}

		public ImportViewModel Import { get; }

		public PlayersListViewModel PlayersList { get; }

		public ReportsWindowViewModel Reports { get; }

		public RangeReportViewModel RangeResearch { get; }

		/// <summary>
		/// The HUD and popup profiles the editor may open: not those of a pack locked against
		/// editing (see MultiEntityViewModel.IsEditingBlocked).
		/// </summary>
		public List<MultiEntity> EditableProfiles { get; }

		public MultiEntity SelectedProfile
		{
			get { return selectedProfile; }
			set
			{
				selectedProfile = value;
				RaisePropertyChanged(nameof(SelectedProfile));
			}
		}

		public ICommand OpenEditorCommand { get; }

		/// <summary>
		/// The subscription, or without a serial key the trial, as the licence server answered.
		/// </summary>
		public string LicenseStatus
		{
			get
			{
				SubscriptionInfo subscription = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor);
				if (subscription != null)
					return subscription.IsActive ? $"Subscription active until {subscription.DateEnds:d}" : "No active subscription";

				TrialInfo trial = LicenseProvider.TrialInfoAnswer?.TrialInfo(LicenseProvider.Decryptor);
				if (trial != null)
					return trial.IsActive ? $"Trial: {trial.DaysLeft} days left" : "No active trial";

				return "No licence";
			}
		}

		/// <summary>
		/// Saved at once; the licence server hears of it at the next start.
		/// </summary>
		public string SerialKey
		{
			get { return ConfigLicense.I.SerialKey; }
			set
			{
				ConfigLicense.I.SerialKey = value?.Trim();
				ConfigLicense.I.Save();
				RaisePropertyChanged(nameof(SerialKey));
			}
		}

		/// <summary>
		/// The licence server has a later version than this one, not a required one (that is
		/// installed at start-up).
		/// </summary>
		public bool IsUpdateAvailable => VersionProvider.VersionInfo != null && !VersionProvider.VersionInfo.IsRequired
			&& VersionProvider.VersionInfo.CurrentVersion != VersionProvider.VersionString;

		public string UpdateText => $"Version {VersionProvider.VersionInfo?.CurrentVersion} is available";

		public DownloadProgressViewModel UpdateProgress { get; } = new DownloadProgressViewModel();

		public ICommand DownloadUpdateCommand { get; }

		public ICommand OpenReplayerCommand { get; }

		/// <summary>
		/// The installer is downloaded and started, and the program closes for it.
		/// </summary>
		private async void DownloadUpdate()
		{
			isDownloadingUpdate = true;
			try
			{
				await UpdateHelper.DownloadAndUpdate(UpdateProgress);
				ApplicationHelper.ShutDown();
			}
			catch (Exception e) when (e is WebException || e is IOException)
			{
				LogSessions.Main.LogException("The update could not be downloaded", e);
				Workflow.Get<IMessageDialogService>().ShowOkDialog("The update could not be downloaded: " + e.Message);
			}
			finally
			{
				isDownloadingUpdate = false;
			}
		}

		private static IEnumerable<MultiEntity> EditableOf<T>() where T : MultiEntity
		{
			return Workflow.GetOrThrow<Repository<T>>().ListObjects.Where(x => !new MultiEntityViewModel<T>(x).IsEditingBlocked);
		}

		/// <summary>
		/// The editor opens on the profile's popup, which is saved with the profile when the editor
		/// closes.
		/// </summary>
		private void OpenEditor()
		{
			MultiEntity profile = SelectedProfile;
			var editor = new EditorViewModel((profile as HudProfile)?.Popup ?? ((PopupProfile)profile).Popup);
			var window = new EditorWindow { DataContext = editor };
			window.Closed += (s, e) =>
			{
				if (profile is HudProfile hudProfile)
				{
					hudProfile.Popup = editor.RootPopup.GetModel();
					hudProfile.SaveEntity();
				}
				else
				{
					((PopupProfile)profile).Popup = editor.RootPopup.GetModel();
					((PopupProfile)profile).SaveEntity();
				}
			};
			window.Show();
		}

		/// <summary>
		/// The replayer opens on the last hand stored.
		/// </summary>
		private void OpenReplayer()
		{
			int lastHandId = "select coalesce(max(hand_id), 0) from hands".ExecuteQuery(r => r.GetInt32(0)).Single();
			if (lastHandId == 0)
			{
				Workflow.Get<IMessageDialogService>().ShowOkDialog("There are no hands to replay yet: import some first");
				return;
			}

			ReplayerWindow.Create(new ReplayerViewProps { Hand = HandsFromDatabaseProvider.GetHand(lastHandId) }, false).Show();
		}
	}
}
