/*
 * Counts, from the import's callbacks, what became of each file, hand and tournament summary, and
 * turns those counts into the progress view's percentage and detail text. Counters are bumped with
 * Interlocked.Increment, so callbacks can arrive from several import threads while the view reads
 * the plain properties. A run resets its state flags in OnPreviewStarted. OnPreviewStopped only
 * marks that a stop was asked for. OnStopped or OnCompleted ends the run by stopping the clock,
 * logging the totals and raising the stopped notification.
 */
using System;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Counts what a light import does with each file, hand and tournament summary, and gives the
    /// progress view its progress. Progress is measured in files; LightImportFromHandsObserver
    /// measures it in hands.
    /// </summary>
    public class LightImportObserver : WorkerProgressObserver, IWorkerObserver
    {
        /// <summary>
        /// Each counter is changed only through Interlocked.Increment on its field, which needs a
        /// ref to a field, so the public values are read-only properties over these fields.
        /// </summary>
        private int filesProcessedCount;
        private int duplicateFilesCount;
        private int handsImportedCount;
        private int duplicatesCount;
        private int outdatedCount;
        private int errorsCount;
        private int tournamentSummariesImportedCount;
        private int tournamentSummariesDuplicatesCount;
        private int tournamentSummariesOutdatedCount;
        private int tournamentSummariesErrorsCount;

        /// <summary>
        /// Set by the caller; with zero or less, progress stays at 0 until the run completes.
        /// </summary>
        public int FilesToImportCount { get; set; }

        public int FilesProcessedCount => filesProcessedCount;

        public int DuplicateFilesCount => duplicateFilesCount;

        public int HandsImportedCount => handsImportedCount;

        public int DuplicatesCount => duplicatesCount;

        public int OutdatedCount => outdatedCount;

        public int ErrorsCount => errorsCount;

        public int TournamentSummariesImportedCount => tournamentSummariesImportedCount;

        public int TournamentSummariesDuplicatesCount => tournamentSummariesDuplicatesCount;

        public int TournamentSummariesOutdatedCount => tournamentSummariesOutdatedCount;

        public int TournamentSummariesErrorsCount => tournamentSummariesErrorsCount;

        /// <summary>
        /// Every hand handled, whatever became of it.
        /// </summary>
        public override int HandsProcessedCount => handsImportedCount + duplicatesCount + outdatedCount + errorsCount;

        public bool IsCompleted { get; private set; }

        public bool IsStopped { get; private set; }

        /// <summary>
        /// A stop was asked for and the import has not stopped yet.
        /// </summary>
        public bool IsStopping { get; private set; }

        public override double ProgressPercents
        {
            get
            {
                // With no known file total the bar cannot move gradually, so it jumps from 0
                // straight to 100 on completion.
                if (FilesToImportCount <= 0)
                    return IsCompleted ? 100 : 0;

                // Duplicate files count as done too: 30 processed and 10 duplicates of 80 files
                // give 40 * 100.0 / 80 = 50, and Math.Min keeps extra callbacks from pushing the
                // value past 100.
                return Math.Min(100, (filesProcessedCount + duplicateFilesCount) * 100.0 / FilesToImportCount);
            }
        }

        /// <summary>
        /// Built from the hands count, the rounded speed and, only when above zero, the duplicates
        /// count, with the words taken from Properties.MainWindow; at zero the interpolated null
        /// adds nothing.
        /// </summary>
        public override string ProgressDetails =>
            $"{HandsProcessedCount} {Properties.MainWindow.Hands}, {Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}{(DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + Properties.MainWindow.Duplicates : null)}";

        public void OnPreviewStarted()
        {
            IsStopping = false;
            IsCompleted = false;
            IsStopped = false;
        }

        public void OnPreviewStopped()
        {
            // Only marks the stop as asked for; IsStopped is set when OnStopped follows.
            IsStopping = true;
        }

        public void OnStopped()
        {
            clock.Stop();
            IsStopping = false;
            IsStopped = true;
            LogSessions.Import.LogMessage("Light import stopped: " + ProgressDetails);
            RaiseStopped();
        }

        public void OnCompleted()
        {
            clock.Stop();
            IsCompleted = true;
            LogSessions.Import.LogMessage("Light import completed: " + ProgressDetails);
            RaiseStopped();
        }

        public void OnOperationChanged()
        {
            LogSessions.Import.LogMessage("Light import operation: " + CurrentOperationDescription);
        }

        public void OnFileProcessed(string file)
        {
            Interlocked.Increment(ref filesProcessedCount);
        }

        public void OnDuplicateFile()
        {
            Interlocked.Increment(ref duplicateFilesCount);
        }

        public void OnHandImported(HandLightParseResult hand)
        {
            Interlocked.Increment(ref handsImportedCount);
        }

        public void OnDuplicate(HandLightParseResult hand)
        {
            Interlocked.Increment(ref duplicatesCount);
        }

        public void OnOutdatedHand(HandLightParseResult hand)
        {
            Interlocked.Increment(ref outdatedCount);
        }

        public void OnError(string hh)
        {
            Interlocked.Increment(ref errorsCount);
            // The rejected history text goes to the log, and through ErrorsCount the hand still
            // counts in HandsProcessedCount.
            LogSessions.Import.LogWarning("Hand not imported: " + hh);
        }

        /// <summary>
        /// Tournament summary counts are kept apart and take no part in HandsProcessedCount or the
        /// progress.
        /// </summary>
        public void OnTournamentSummaryImported()
        {
            Interlocked.Increment(ref tournamentSummariesImportedCount);
        }

        public void OnTournamentSummaryDuplicate()
        {
            Interlocked.Increment(ref tournamentSummariesDuplicatesCount);
        }

        public void OnTournamentSummaryOutdated()
        {
            Interlocked.Increment(ref tournamentSummariesOutdatedCount);
        }

        public void OnTournamentSummaryError()
        {
            Interlocked.Increment(ref tournamentSummariesErrorsCount);
        }
    }
}
