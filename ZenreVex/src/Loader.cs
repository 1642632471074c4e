/*
 * Starts the application in a fixed sequence: logging, an administrator check, database
 * preparation and migration, module initialization, a key exchange with the server, then version,
 * license and PokerMaster license checks, and finally the live module and the auto-import worker.
 * LoadAsync reports progress through an ILoadStatusObserver and returns false when start-up must
 * stop, or true once everything is running. Results are published through static providers
 * (ConnectionProvider, VersionProvider, LicenseProvider, PokerMasterLicenseProvider) that later
 * steps read. ComponentLoad is a shorter synchronous path that skips the checks and server calls
 * and starts the bundled database server itself when it is not active.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Common;
using ClientServerCommon;
using Gurock.SmartInspect;
using CalsaLia;
using ZenreVex.Common;
using ZenreVex.Common.Providers;
using ZenreVex.Database;
using ZenreVex.Live;
using ZenreVex.Model;
using ZenreVex.PokerMaster;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using Microsoft.ApplicationInsights;

namespace ZenreVex {
	public class Loader {
		/// <summary>
		/// Started at the beginning of LoadAsync and never stopped here, so it measures time since
		/// loading began; it stays null until LoadAsync first runs.
		/// </summary>
		public static Stopwatch LoadingClock;

		/// <summary>
		/// Heavy steps are awaited on worker tasks, and status text goes to the observer before
		/// each long phase. False comes from three exits: not running as administrator, an
		/// unsupported server version, or a required update being downloaded.
		/// </summary>
		public static async Task<bool> LoadAsync(ILoadStatusObserver observer) {
			LoadingClock = Stopwatch.StartNew();

			LogSessions.Enable();
			LogSessions.OnStart();

			// Loading stops once ShutDown is called.
			if (!WindowsRolesHelper.IsAdministrator()) {
				MessageBox.Show("Please, start application from Administrator. (Right click on calsalia's icon -> Run as Administrator)");
				Telemetric.Main.TrackEvent(TeleEvents.RunNotFromAdmin);
				ApplicationHelper.ShutDown();
				return false;
			}

			UpdateFirstRunner.Run(new Update3_1_17());

			observer.OnStatusChanged("Connecting to database...");
			LogSessions.Config.LogString(nameof(ConfigDbServer), JsonHelper.Serialize(ConfigDbServer.I));
			LogSessions.Config.LogString(nameof(ConfigGameTypes), JsonHelper.Serialize(ConfigGameTypes.I));

			// The database dialog is registered before the modules, for the start-up dialog.
			Workflow.RegisterInstance<IDatabaseDialogService>(new DatabaseDialogServiceService());
			await DatabaseLoader.LoadAsync(observer);

			// Only for the bundled server: a database that exists but is not fully built is
			// dropped, so CreateDatabaseIfNotExists then makes a fresh one instead of keeping a
			// partial schema. A custom server is left untouched.
			if (!ConfigDbServer.I.IsUsingCustomServer) {
				if (await Task<bool>.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection)
				                                            && !DatabaseService.IsBuilt(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName))) {
					PgDatabaseHelper.DropDatabase(ConfigDbServer.I.ServerConnection, ConfigDbServer.I.DatabaseName);
				}

				await DatabaseLoader.CreateDatabaseIfNotExists(ConfigDbServer.I.DatabaseName, ConfigDbServer.I.ServerConnection, observer);
			}

			// Must be set before UpdateDatabase and GetVersion run, because both go through the
			// shared connection provider.
			ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
			await Task.Factory.StartNew(DatabaseService.UpdateDatabase);

			string postgreVersion = PgDatabaseHelper.GetVersion();
			LogSessions.Database.LogString("PostgreSQL version", postgreVersion);
			Telemetric.SetContextProperty(TeleProperties.PgVersion, postgreVersion);

			observer.OnStatusChanged("Loading application...");
			await Task.Factory.StartNew(() => {
				new ZenreVexModule().Initialize(null);
				DatabaseModule.LoadPlayers();
			});

			ZenreVexModule.OverrideMetadata();

			// The observer stays in the connection-lost state while the key request retries until
			// the server answers, and OnReconnected takes it out afterwards.
			observer.OnConnectionLost();

			// The same instance is registered under its concrete type and its interface, so both
			// lookups share the one key exchange done below.
			EncryptedMessageSender messageSender = Workflow.Get<EncryptedMessageSender>();
			Workflow.RegisterInstance(messageSender);
			Workflow.RegisterInstance<IEncryptedMessageSender>(messageSender);
			await messageSender.RequestKeyUntilConnectedAsync(observer);
			observer.OnReconnected();

			LogSessions.Main.LogMessage("Connected to server");

			VersionInfo versionInfo = await messageSender.RequestUntilConnectedAsync(new VersionInfoRequest() {
				CurrentClientVersion = VersionProvider.VersionString.ToString()
			}, observer);

			// An unsupported version shows its message for three seconds and then ends loading.
			if (versionInfo.IsUnsupported) {
				observer.OnStatusChanged(MainWindow.UnsupportedVersion);
				await Task.Delay(3000);
				return false;
			}

			// A required update triggers only when the server's current version differs from this
			// build; loading then stops while the update downloads.
			if (versionInfo.IsRequired && versionInfo.CurrentVersion != VersionProvider.VersionString.ToString()) {
				observer.OnStatusChanged(MainWindow.DownloadingRequiredUpdate);
				await UpdateHelper.DownloadAndUpdate(new DownloadProgressObserver());
				return false;
			}

			// Stored only after both version exits have been passed.
			VersionProvider.VersionInfo = versionInfo;
			ExternalUrlProvider.ReadLinksFromVersionInfo(versionInfo);

			if (SerialKeyProvider.SerialKey.HasValue) {
				Telemetric.SetContextProperty(TeleProperties.HasSerialKey, true);

				LicenseInfoAnswer licenseInfoAnswer = await messageSender.RequestUntilConnectedAsync(new LicenseInfoRequest(), observer);

				LicenseProvider.LicenseInfoAnswer = licenseInfoAnswer;
				// Set before any SubscriptionInfo call, because each of those calls decrypts with
				// LicenseProvider.Decryptor.
				LicenseProvider.Decryptor = messageSender.Decryptor;

				// Both branches log a positive day count: a subscription ending in 10 days gives
				// 10, and one that ended 4 days ago gives 4, with the context flag telling the two
				// cases apart.
				if (licenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).IsActive) {
					Telemetric.SetContextProperty(TeleProperties.HasActiveSubscription, true);
					Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, (LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds - DateTime.Now).TotalDays);
				} else {
					Telemetric.SetContextProperty(TeleProperties.HasExpiredSubsctiption, true);
					Telemetric.Main.TrackMetric(TeleMetrics.DaysSubscriptionLeft, (DateTime.Now - LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).DateEnds).TotalDays);
				}

				ModelModule.RemoveHighlyLockedMultiEntities<HudProfile>();
				ModelModule.RemoveHighlyLockedMultiEntities<PopupProfile>();

				Telemetric.SetContextProperty(TeleProperties.NLMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).NlCashMaxBb);
				Telemetric.SetContextProperty(TeleProperties.LimMaxBB, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).LimCashMaxBb);
				Telemetric.SetContextProperty(TeleProperties.TrnyMaxBuyIn, LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(LicenseProvider.Decryptor).MaxBuyinInCents);
			} else {
				Telemetric.SetContextProperty(TeleProperties.HasSerialKey, false);

				TrialInfoAnswer trialInfoAnswer = await messageSender.RequestUntilConnectedAsync(new TrialInfoRequest(), observer);

				LicenseProvider.TrialInfoAnswer = trialInfoAnswer;
				LicenseProvider.Decryptor = messageSender.Decryptor;

				Telemetric.SetContextProperty(TeleProperties.HasActiveTrial, trialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
				Telemetric.SetContextProperty(TeleProperties.HasExpiredTrial, !trialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);

				Telemetric.Main.TrackMetric(TeleMetrics.TrialDaysLeft, trialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).DaysLeft);
			}

			PokerMasterLicenseAnswer pokerMasterLicenseAnswer = await messageSender.RequestUntilConnectedAsync(new PokerMasterLicenseRequest(), observer);

			PokerMasterLicenseProvider.PokerMasterLicenseAnswer = pokerMasterLicenseAnswer;

			// The answer is stored even when it is null, so readers of PokerMasterLicenseProvider
			// must handle a null answer.
			if (pokerMasterLicenseAnswer != null) {
				pokerMasterLicenseAnswer.Log(LogSessions.PokerMaster, LicenseProvider.Decryptor);

				Telemetric.SetContextProperty(TeleProperties.HasActivePokerMasterTrial, pokerMasterLicenseAnswer.TrialInfo(LicenseProvider.Decryptor)?.IsActive ?? false);
				// Without a trial both flags are false: none is active and none has expired.
				Telemetric.SetContextProperty(TeleProperties.HasExpiredPokerMasterTrial, !(pokerMasterLicenseAnswer.TrialInfo(LicenseProvider.Decryptor)?.IsActive ?? true));
				// With no trial, the days-left metric falls back to 0.
				Telemetric.Main.TrackMetric(TeleMetrics.DaysPokerMasterTrialLeft, pokerMasterLicenseAnswer.TrialInfo(LicenseProvider.Decryptor)?.DaysLeft ?? 0);

				PokerMasterSubscriptionInfo pokerMasterSubscription = pokerMasterLicenseAnswer.PokerMasterSubscriptionInfo(LicenseProvider.Decryptor);

				// Any subscription that is present, whether active or not, marks PokerMaster as
				// relevant to the user and saves that setting.
				if (pokerMasterSubscription != null) {
					ConfigPokerMaster.I.IsRelevantToUser = true;
					ConfigPokerMaster.I.Save();

					Telemetric.SetContextProperty(TeleProperties.HasActivePokerMasterSubscription, pokerMasterSubscription.IsActive);
					Telemetric.SetContextProperty(TeleProperties.PokerMasterSubscriptionType, pokerMasterSubscription.IsHyper ? "HYPER" : "STANDARD");
					Telemetric.Main.TrackMetric(TeleMetrics.DaysPokerMasterSubscriptionLeft, pokerMasterSubscription.DaysLeft);
				}
			} else
				LogSessions.PokerMaster.LogMessage("PokerMaster license is NULL");

			// The live module is initialized on a worker thread only after every license answer is
			// stored, and the auto-import worker starts last.
			await Task.Run(() => {
				new LiveModule().Initialize();
			});

			Workflow.Get<Import.AutoImportWorker>().Start();

			return true;
		}

		/// <summary>
		/// Runs without the administrator check, the server exchange or licensing. Proto metadata
		/// is loaded before ZenreVexModule initializes, and the metadata override comes last, as in
		/// LoadAsync.
		/// </summary>
		public static void ComponentLoad() {
			LogSessions.Enable();

			LogSessions.OnStart();
			new Common.CommonModule().Initialize();

			if (!PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database)) {
				PgBundledServerHelper.StartServer(ConfigDbServer.I.DataDirectory, ConfigDbServer.I.BundledServerConnection.Port);
			}

			ConnectionProvider.IConnectionProvider = ConfigDbServer.I;

			Model.ModelModule.LoadProtoMetadata();
			new ZenreVexModule().Initialize(null);

			ZenreVexModule.OverrideMetadata();
		}
	}
}
