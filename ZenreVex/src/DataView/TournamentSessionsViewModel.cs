/*
 * Fills in tournament sessions for the base class's Load, which runs LoadSessions through
 * Task.Run. The copied hands are cut into sessions together with a copy of the statistics'
 * tournament summaries. Only sessions within the report date range are kept; they are reversed,
 * and their durations and wins are summed into one total. Summary and Sessions raise change
 * notifications, so bound views refresh once loading ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The tournament sessions of the chosen players, the latest first, with their length and
    /// results added up in the main currency.
    /// </summary>
    public class TournamentSessionsViewModel : SessionsViewModelBase
    {
        private List<TournamentSession> sessions = new List<TournamentSession>();
        private TournamentSessionsSummary summary;
        private TournamentSession selectedSession;

        public List<TournamentSession> Sessions
        {
            get => sessions;
            set
            {
                sessions = value;
                RaisePropertyChanged(nameof(Sessions));
            }
        }

        public TournamentSessionsSummary Summary
        {
            get => summary;
            set
            {
                summary = value;
                RaisePropertyChanged(nameof(Summary));
            }
        }

        public TournamentSession SelectedSession
        {
            get => selectedSession;
            set
            {
                selectedSession = value;
                RaisePropertyChanged(nameof(SelectedSession));
            }
        }

        protected override void LoadSessions(List<ReportHandData> hands, PlayerStatisticsData psd)
        {
            var tournamentInfoRepository = Workflow.GetOrThrow<TournamentInfoRepository>();
            PlayerTournamentSummaries summaries;
            // The summaries are cloned under the same lock that Load takes for the hands, so
            // sessions are cut from a stable copy.
            lock (psd)
            {
                summaries = psd.TournamentSummaries.CloneByProto();
            }

            // With no report date range set, IsInDateRange keeps every session.
            var shown = SessionsHelper.GetTournamentSessions(hands, summaries, tournamentInfoRepository.Get, ConfigCurrencies.I.MainCurrency)
                .Where(x => IsInDateRange(x.DateStarts, x.DateEnds)).Reverse().ToList();
            // Starting from zero means a range with no sessions shows a zero total instead of
            // null.
            var total = new TournamentSessionsSummary { Duration = TimeSpan.Zero, WinData = new TournamentsWinData() };
            foreach (var session in shown)
            {
                total.Duration += session.Summary.Duration;
                total.WinData.Add(session.Summary.WinData);
            }
            Summary = total;
            Sessions = shown;
        }
    }
}
