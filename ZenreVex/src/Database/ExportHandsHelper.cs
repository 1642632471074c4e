/*
 * Exports hands to a folder the user picks while a progress window lets them cancel.
 * ExportWithDialog, also callable with hand ids that it first turns into hands, asks for the
 * folder, shows the window and awaits ExportAsync, which runs the blocking Export as a separate
 * task. The token source sits in a field shared with OnProgressWindowClosed, so closing the window
 * cancels the export. Export logs and rethrows errors; ExportWithDialog catches them after
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;

namespace ZenreVex.Database
{
	public class ExportHandsHelper
	{

		private CancellationTokenSource _cancellationTokenSource;

		public async Task ExportWithDialog(IEnumerable<int> handsIds, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolders = true)
		{
			await this.ExportWithDialog(HandsFromDatabaseProvider.ToHandsFromDatabase(handsIds, false, false), iTournamentSummaryTextProvider, groupByFolders);
		}

		public async Task ExportWithDialog(IEnumerable<Hand> hands, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolders = true)
		{
			string str = Workflow.Get<IFileDialogs>().ChooseDirectory(null);
			// Null means no folder was chosen: nothing is exported and no window opens.
			if (str != null)
			{
				ExportProgressWindow exportProgressWindow = null;
				try
				{
					exportProgressWindow = WindowPositionHelper.SetOpenInCenterMouse<ExportProgressWindow>(new ExportProgressWindow());
					exportProgressWindow.Show();
					this._cancellationTokenSource = new CancellationTokenSource();
					exportProgressWindow.Closed += new EventHandler(this.OnProgressWindowClosed);
					HandsSaveResult handsSaveResult = await this.ExportAsync(hands, str, this._cancellationTokenSource.Token, iTournamentSummaryTextProvider, groupByFolders);
					HandsSaveResult result = handsSaveResult;
					CancellationTokenSource cancellationTokenSource = this._cancellationTokenSource;
					if (cancellationTokenSource != null)
					{
						cancellationTokenSource.Dispose();
					}
                    // Unsubscribing before Close keeps this normal close from cancelling the
                    // source that was disposed just above.
                    exportProgressWindow.Closed -= new EventHandler(this.OnProgressWindowClosed);
                    exportProgressWindow.Close();
					// With 120 hands and 3 summaries this reads "120 <HandsExported>! 3
					// <TournamentSummariesExported>!"; with no summaries the null third argument
					// formats as nothing.
					string message = string.Format("{0} {1}!{2}!", result.HandsSaved, Properties.Poker.HandsExported, (result.TournamentSummariesSaved > 0) ? string.Format(" {0} {1}", result.TournamentSummariesSaved, Properties.Poker.TournamentSummariesExported) : null);
					Workflow.Get<IMessageDialogService>().ShowOkDialog(message);
				}
				catch (Exception)
				{
					if (exportProgressWindow != null)
					{
						exportProgressWindow.Closed -= new EventHandler(this.OnProgressWindowClosed);
						exportProgressWindow.Close();
					}
					CancellationTokenSource cancellationTokenSource = this._cancellationTokenSource;
					if (cancellationTokenSource != null)
					{
						cancellationTokenSource.Dispose();
					}
				}
			}
		}


		private void OnProgressWindowClosed(object sender, EventArgs e)
		{
			CancellationTokenSource cancellationTokenSource = this._cancellationTokenSource;
			if (cancellationTokenSource == null)
			{
				return;
			}
			// Runs when the user closes the window mid-export; the token reaches SaveHands through
			// ExportAsync and Export.
			cancellationTokenSource.Cancel();
		}

		public async Task<HandsSaveResult> ExportAsync(IEnumerable<Hand> hands, string dir, CancellationToken cancellationToken, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolders = true)
		{
			HandsSaveResult handsSaveResult = await Task<HandsSaveResult>.Factory.StartNew(() => this.Export(hands, dir, cancellationToken, iTournamentSummaryTextProvider, groupByFolders));
			HandsSaveResult output = handsSaveResult;
			return output;
		}

		public HandsSaveResult Export(IEnumerable<Hand> hands, string directory, CancellationToken cancellationToken, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolder = true)
		{
			HandsSaveResult handsSaveResult;
			try
			{
				// The directory is created first so SaveHands gets an existing target folder.
				DirectoryHelper.CreateIfNotExists(directory);
				handsSaveResult = Workflow.Get<HandsSaveService>().SaveHands(hands, directory, cancellationToken, iTournamentSummaryTextProvider, groupByFolder);
			}
			catch (Exception ex)
			{
				// Logged as a warning, then rethrown unchanged so callers still see the failure.
				LogSessions.Main.LogExceptionUnique("in ExportHandsHelper.Export", ex, null, Gurock.SmartInspect.Level.Warning);
				throw;
			}
			return handsSaveResult;
		}
	}
}
