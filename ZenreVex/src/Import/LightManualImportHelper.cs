/*
 * Imports poker hand histories and tournament summaries into the database, from files or from raw
 * hand text. The constructor marks the stored hand history as inconsistent and opens the
 * COPY-based writers. ImportFromFiles sends each file down one of three paths: iPoker XML hands, a
 * tournament summary, or plain-text hands. Both hand paths feed ImportHands, which skips outdated
 * and duplicate hands, updates player base stats, writes each new hand and tracks the earliest and
 * latest play dates. Dispose must run after importing: it flushes stats, widens the stored date
 * range, restores the consistency flag, reports completion or stop, and disposes the writers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Gurock.SmartInspect;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class LightManualImportHelper : IDisposable
    {
        private CancellationToken cancellationToken;

        public CancellationToken CancellationToken
        {
            get => cancellationToken;
            set => cancellationToken = value;
        }
        #region Private fields

        private readonly PlayersBaseStatsRepository playersBaseStatsRepository;
        private readonly CheckDuplicates checkDuplicates;
        /// <summary>
        /// Reset to zero at the start of ImportFromFiles and ImportFromHandHistory and incremented
        /// once per written hand; both methods return it.
        /// </summary>
        private int importedHandsCount;
        private DateTime minDatePlayed;
        private DateTime maxDatePlayed;
        private readonly LightImportObserver observer;
        private readonly DateTime importDate;
        private readonly int handGuysCount;

        /// <summary>
        /// Created in InitializeServices and disposed only at the end of Save, so every write must
        /// happen before Dispose.
        /// </summary>
        private SaveHandLightServiceCopyIn SaveService;
        private SaveTournamentSummaryCopyIn SaveTournamentSummaryService;
        private TournamentSummaryDuplicatesService SaveDuplicateTournamentSummaryService;


        #endregion // private fields

        /// <param name="importDate">hands played and tournaments started before it are not imported</param>
        /// <param name="handGuysCount">the app user id the saved hands and summaries get</param>
        public LightManualImportHelper(LightImportObserver observer, DateTime importDate, int handGuysCount, CancellationToken cancellationToken)
        {
            this.observer = observer;
            this.importDate = importDate;
            this.handGuysCount = handGuysCount;
            this.cancellationToken = cancellationToken;
            playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
            checkDuplicates = new CheckDuplicates();
            // These start at opposite extremes so the first imported hand sets both; Save reads
            // the untouched extremes as "no hand imported" and leaves the stored range alone.
            minDatePlayed = DateTime.MaxValue;
            maxDatePlayed = DateTime.MinValue;
            InitializeServices();
        }

        private void InitializeServices()
        {
            // Stays false for the whole import and is set back to true only in Save.
            DatabaseService.IsHandHistoryConstistent = false;
            SaveService = new SaveHandLightServiceCopyIn(handGuysCount);
            SaveTournamentSummaryService = new SaveTournamentSummaryCopyIn(handGuysCount);
            SaveDuplicateTournamentSummaryService = new TournamentSummaryDuplicatesService();
            checkDuplicates.Reset();
        }

        #region Control From outside //--------------------------------------------------
        /// <summary>
        /// Returns the number of hands written across all files of this call. Cancellation is
        /// checked between files, and cancellations thrown while parsing also stop the loop.
        /// </summary>
        public int ImportFromFiles(IEnumerable<string> files)
        {
            importedHandsCount = 0;
            var tournamentSummariesCount = 0;
            try
            {
                foreach (var file in files)
                {
                    if (CancellationToken.IsCancellationRequested)
                        break;
                    // A file already recorded is reported as a duplicate and skipped without
                    // OnFileProcessed or marking.
                    if (ImportedFilesService.IsFileImportedOrCatch(file, skipMarkAsImporting: true))
                    {
                        observer.OnDuplicateFile();
                        continue;
                    }

                    int imported = 0;
                    // XML files are parsed as iPoker hands in parallel; hands whose parse returns
                    // null are dropped by NotNull.
                    if (FileHelper.IsInXmlFormat(file))
                    {
                        imported = ImportHands(
                            HandsFromFilesProvider.GetHhFromIpokerFile(file).NotNull()
                                .AsParallel()
                                .WithCancellation(CancellationToken)
                                .Select(x => ParseLightHelper.ParseLightOrCatch(x, Rooms.IPoker))
                                .NotNull());
                    }
                    else
                    {
                        string summaryText = null;
                        TournamentSummaryParseData data = null;
                        // Only a file whose name matches the summary pattern is read and parsed as
                        // a summary. If the parse yields null, the file falls through to the
                        // plain-text hand path.
                        if (TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(file)))
                        {
                            summaryText = File.ReadAllText(file).Trim();
                            data = TournamentSummaryParseHelper.ParseOrCatch(summaryText);
                        }

                        if (data != null)
                        {
                            // Counts the summary only when ImportTournamentSummary reports that it
                            // was written.
                            tournamentSummariesCount += ImportTournamentSummary(summaryText, data) ? 1 : 0;
                        }
                        else
                        {
                            // The using block disposes the enumerator even when the catch below
                            // breaks out of the loop.
                            using (var filesEnumerator = new HhFromFileEnumerator(file))
                            {
                                try
                                {
                                    imported = ImportHands(
                                        filesEnumerator.ToHhStrokesEnumeration()
                                            .NotNull()
                                            .AsParallel()
                                            .WithCancellation(CancellationToken)
                                            .Select(x => ParseLightHelper.ParseLightOrCatch(x.Hh))
                                            .NotNull());
                                }
                                catch (OperationCanceledException)
                                {
                                    // Leaves the whole file loop, so this file gets neither
                                    // OnFileProcessed nor marking; the finally block still records
                                    // the summaries counted so far.
                                    break;
                                }
                            }
                        }
                    }

                    observer.OnFileProcessed(file);
                    // The file is marked only when the value returned by ImportHands is zero.
                    // imported stays 0 on the summary path, so summary files are marked here too.
                    if (imported == 0) //poker client not supported
                    {
                        ImportedFilesService.MarkFileAsImported(file);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            finally
            {
                // In finally, so summaries written before a cancellation still raise the unbuilt
                // summaries counter.
                if (tournamentSummariesCount > 0)
                    Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount(tournamentSummariesCount);
            }

            return importedHandsCount;
        }

        /// <summary>
        /// Parses raw hand texts in parallel, without naming a room, and returns the written hand
        /// count; the outdated count from ImportHands is discarded.
        /// </summary>
        public int ImportFromHandHistory(IEnumerable<string> handhistories)
        {
            importedHandsCount = 0;
            try
            {
                ImportHands(
                    handhistories
                        .AsParallel()
                        .WithCancellation(CancellationToken)
                        .Select(x => ParseLightHelper.ParseLightOrCatch(x))
                        .NotNull());
            }
            catch (OperationCanceledException)
            {
                //ignore
            }

            return importedHandsCount;
        }

        /// <summary>
        /// The number of hands left out as played before the import date.
        /// </summary>
        public int ImportHands(IEnumerable<HandLightParseResult> hands)
        {
            var outdated = 0;
            HandLightParseResult handLight = null;
            var enumerator = hands.GetEnumerator();
            while (true)
            {
                try
                {
                    if (CancellationToken.IsCancellationRequested || !enumerator.MoveNext())
                        break;

                    handLight = enumerator.Current;

                    // DatePlayed is nullable. A hand with no date compares false here, so it is
                    // never counted as outdated, and the comparisons below leave min and max
                    // unchanged for it.
                    if (handLight.DatePlayed < importDate)
                    {
                        outdated++;
                        observer.OnOutdatedHand(handLight);
                    }
                    else if (!checkDuplicates.DoesHandsExistsInDb(handLight.Room, handLight.GameNumber))
                    {
                        // Stats are accumulated in the repository and reach the store only when
                        // Save calls FlushChanges.
                        handLight.PlayersParseData.ForEach(x => playersBaseStatsRepository.UpdateBaseStats(x.Nickname, handLight.Room, x.DidVpip, x.DidPfr, x.HadVpipOpp, x.DidLimp, x.HadLimpOpp));
                        SaveService.Write(handLight);
                        observer.OnHandImported(handLight);

                        importedHandsCount++;

                        // Example: hands dated 10:00 then 08:00 give maxDatePlayed 10:00 and
                        // minDatePlayed 08:00.
                        if (handLight.DatePlayed < minDatePlayed)
                            minDatePlayed = handLight.DatePlayed ?? DateTime.Now;
                        if (handLight.DatePlayed > maxDatePlayed)
                            maxDatePlayed = handLight.DatePlayed ?? DateTime.Now;
                    }
                    else
                    {
                        observer.OnDuplicate(handLight);
                    }
                }
                catch (OperationCanceledException)
                {
                    //ignore
                }
                catch (AggregateException ex)
                {
                    foreach (var inner in ex.InnerExceptions)
                    {
                        // A parsing exception carries the text of the failed hand, so that text is
                        // reported.
                        if (inner is ZenreVex.Common.HandParsingException)
                        {
                            observer.OnError(((ZenreVex.Common.HandParsingException)inner).Hh);
                        }
                        else
                        {
                            // When MoveNext threw, handLight still holds the previous item, so
                            // this reports the last hand read, or null before the first.
                            observer.OnError(handLight?.HH.ToString());
                            LogSessions.Import.LogExceptionUnique("in ImportHelper.ImportLightHands", inner, null, Level.Warning);
                        }
                    }
                }
                catch (HandParsingException ex)
                {
                    observer.OnError(ex.Hh);
                }
                catch (Exception ex)
                {
                    observer.OnError(handLight?.HH.ToString());
                    LogSessions.Import.LogExceptionUnique("in ImportHelper.ImportLightHands", ex, null, Level.Warning);
                }
            }
            return outdated;
        }

        /// <summary>
        /// Returns true only when the summary was written. The duplicate check runs before the date
        /// check, and a summary with no start date is never treated as outdated. Any exception is
        /// reported, logged and turned into false.
        /// </summary>
        public bool ImportTournamentSummary(string summaryText, TournamentSummaryParseData parseData)
        {
            try
            {
                if (SaveDuplicateTournamentSummaryService.IsImported(parseData.TournamentId, parseData.Room))
                {
                    observer.OnTournamentSummaryDuplicate();
                    return false;
                }

                if (parseData.StartDate.HasValue && parseData.StartDate.Value < importDate)
                {
                    observer.OnTournamentSummaryOutdated();
                    return false;
                }
                
                var saveData = new TournamentSummarySaveData()
                {
                    ParseData = parseData,
                    SummaryText = summaryText
                };

                SaveTournamentSummaryService.Write(saveData);
                observer.OnTournamentSummaryImported();
                return true;
            }
            catch (Exception ex)
            {
                observer.OnTournamentSummaryError();
                LogSessions.Import.LogExceptionUnique("in LightManualImportHelper.ImportTournamentSummary", ex, null, Level.Warning);
            }

            return false;
        }
        #endregion // Control From outside

        /// <summary>
        /// Called only through Dispose. Stats are flushed and the date range and consistency flag
        /// are updated before the observer hears OnCompleted or OnStopped; the writers are disposed
        /// last.
        /// </summary>
        private void Save()
        {
            observer.PerformingProgresslessOperation = true;
            playersBaseStatsRepository.FlushChanges();
            // The stored range is only ever widened. For example, a stored maximum of 10:00 and an
            // imported maximum of 12:00 give 12:00, but an imported 09:00 changes nothing.
            if (maxDatePlayed != DateTime.MinValue && DatabaseService.MaxDatePlayed < maxDatePlayed)
            {
                DatabaseService.MaxDatePlayed = maxDatePlayed;
            }
            if (minDatePlayed != DateTime.MaxValue && DatabaseService.MinDatePlayed > minDatePlayed)
            {
                DatabaseService.MinDatePlayed = minDatePlayed;
            }

            DatabaseService.IsHandHistoryConstistent = true;
            observer.PerformingProgresslessOperation = false;

            observer.OnOperationChanged();
            // The outcome reported depends on the token at save time, not on whether any hands
            // were imported.
            if (CancellationToken.IsCancellationRequested)
                observer.OnStopped();
            else
                observer.OnCompleted();
            SaveService.Dispose();
            SaveTournamentSummaryService.Dispose();
        }

        #region Dispose Pattern

        public void Dispose()
        {
            Save();
        }
        #endregion
    }
}
