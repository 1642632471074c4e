/*
 * Pairs a duration with tournament win data, and folds each tournament summary into that win data.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System;

namespace ZenreVex.DataView
{
    public class TournamentSessionsSummary
    {
        public TimeSpan Duration { get; set; }
        public TournamentsWinData WinData { get; set; }

        public TournamentSessionsSummary Add(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency) 
        {
            // WinData must be set before Add is called. Returning this lets calls be chained.
            WinData.Add(summary, info, currency);

            return this;
        }
    }
}
