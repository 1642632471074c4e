using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's result in each tournament played, by tournament id.
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummaries
    {
        [ProtoMember(1)] public Dictionary<long, PlayerTournamentSummary> Summaries = new Dictionary<long, PlayerTournamentSummary>();

        public PlayerTournamentSummary GetSummary(long tournamentId)
        {
            PlayerTournamentSummary summary;
            return Summaries.TryGetValue(tournamentId, out summary) ? summary : null;
        }

        private PlayerTournamentSummary GetSummaryOrCreate(long tournamentId)
        {
            PlayerTournamentSummary summary;
            if (!Summaries.TryGetValue(tournamentId, out summary))
                Summaries.Add(tournamentId, summary = new PlayerTournamentSummary { TournamentId = tournamentId });
            return summary;
        }

        public void IncrementRebuys(long tournamentId, int rebuysCount)
        {
            GetSummaryOrCreate(tournamentId).RebuysCount += rebuysCount;
        }

        /// <summary>
        /// Adds prize and bounty; a place above zero is the finish.
        /// </summary>
        public void UpdateSummary(long tournamentId, double prize, int place, double bounty)
        {
            var summary = GetSummaryOrCreate(tournamentId);
            summary.Prize += prize + bounty;
            summary.Bounties += bounty;
            if (place > 0)
                summary.Place = place;
        }

        /// <summary>
        /// Counts the hand and keeps the earliest hand date as the start.
        /// </summary>
        public void UpdateHandsCountAndDates(Hand hand)
        {
            var summary = GetSummaryOrCreate(hand.TournamentInfo.TournamentId);
            summary.HandsCount++;
            if (summary.DateStart == default(DateTime) || hand.DatePlayed < summary.DateStart)
                summary.DateStart = hand.DatePlayed;
        }

        /// <summary>
        /// Replaces prize and entries with the summary's, keeping the hands count and the bounties
        /// the hands reported. previous is the summary as it was before, or null when the player
        /// had none.
        /// </summary>
        public void OverwriteSummary(long tournamentId, PlayerTournamentSummaryParseData data, DateTime? startDate, out PlayerTournamentSummary previous)
        {
            var existing = GetSummary(tournamentId);
            previous = existing == null ? null : new PlayerTournamentSummary
            {
                TournamentId = existing.TournamentId,
                DateStart = existing.DateStart,
                Prize = existing.Prize,
                Bounties = existing.Bounties,
                HandsCount = existing.HandsCount,
                EntriesCount = existing.EntriesCount,
                Place = existing.Place,
                RebuysCount = existing.RebuysCount
            };

            var summary = GetSummaryOrCreate(tournamentId);
            summary.Prize = data.Prize;
            summary.EntriesCount = data.EntriesCount;
            if (startDate.HasValue)
                summary.DateStart = startDate.Value;
        }

        public List<PlayerTournamentSummary> GetAllSummariesSorted()
        {
            return Summaries.Values.OrderBy(x => x.DateStart).ToList();
        }
    }
}
