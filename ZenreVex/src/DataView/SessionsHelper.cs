using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class SessionsHelper
    {
        /// <summary>
        /// A pause between two hands longer than this ends one session and starts the next.
        /// </summary>
        public static readonly TimeSpan MaxInactiveIntervalInSession = TimeSpan.FromMinutes(30);

        /// <summary>
        /// The cash hands in date order, cut into sessions wherever two hands lie further apart
        /// than MaxInactiveIntervalInSession.
        /// </summary>
        public static List<CashSession> GetCashSessions(IEnumerable<ReportHandData> handDatas, Currencies currency)
        {
            var sessions = new List<CashSession>();
            var current = new List<ReportHandData>();
            foreach (var handData in handDatas.Where(x => !x.IsTourney).OrderBy(x => x))
            {
                if (current.Count > 0 && handData.Date - current[current.Count - 1].Date > MaxInactiveIntervalInSession)
                {
                    sessions.Add(new CashSession(current, currency));
                    current = new List<ReportHandData>();
                }
                current.Add(handData);
            }
            if (current.Count > 0)
                sessions.Add(new CashSession(current, currency));
            return sessions;
        }

        /// <summary>
        /// The tournament hands cut into sessions: a tournament lasts from its first hand to its
        /// last, and a session goes on while the next tournament starts no later than
        /// MaxInactiveIntervalInSession after the latest end so far. A session's results count
        /// the tournaments with a summary and a known tournament (getTournamentInfo gives null for
        /// an unknown one), in the given currency.
        /// </summary>
        public static List<TournamentSession> GetTournamentSessions(IEnumerable<ReportHandData> handDatas, PlayerTournamentSummaries summaries,
            Func<long, TournamentInfo> getTournamentInfo, Currencies currency)
        {
            var tournaments = handDatas.Where(x => x.IsTourney).GroupBy(x => x.TournamentId)
                .Select(x => x.OrderBy(h => h).ToList())
                .OrderBy(x => x[0].Date)
                .ToList();

            var sessions = new List<TournamentSession>();
            var current = new List<List<ReportHandData>>();
            var currentEnd = default(DateTime);
            foreach (var tournament in tournaments)
            {
                if (current.Count > 0 && tournament[0].Date - currentEnd > MaxInactiveIntervalInSession)
                {
                    sessions.Add(CreateTournamentSession(current, summaries, getTournamentInfo, currency));
                    current = new List<List<ReportHandData>>();
                }
                current.Add(tournament);
                var end = tournament[tournament.Count - 1].Date;
                if (current.Count == 1 || end > currentEnd)
                    currentEnd = end;
            }
            if (current.Count > 0)
                sessions.Add(CreateTournamentSession(current, summaries, getTournamentInfo, currency));
            return sessions;
        }

        private static TournamentSession CreateTournamentSession(List<List<ReportHandData>> tournaments, PlayerTournamentSummaries summaries,
            Func<long, TournamentInfo> getTournamentInfo, Currencies currency)
        {
            var hands = tournaments.SelectMany(x => x).OrderBy(x => x).ToList();
            var summary = new TournamentSessionsSummary { Duration = hands[hands.Count - 1].Date - hands[0].Date, WinData = new TournamentsWinData() };
            var ids = tournaments.Select(x => x[0].TournamentId).ToList();
            foreach (var id in ids)
            {
                var tournamentSummary = summaries.GetSummary(id);
                var info = getTournamentInfo(id);
                if (tournamentSummary != null && info != null)
                    summary.Add(tournamentSummary, info, currency);
            }
            return new TournamentSession(ids, hands, summary);
        }
    }
}
