/*
 * Builds the group keys, sort orders and row titles for tournament reports, and filters hand data
 * by the player's actions. Each group policy maps a tournament's info to a key: a BuyinRake value,
 * the room, or a tournament type. The sorters order report rows by that key, and the converter
 * turns a BuyinRake key into a row title. ReportHandDataActionFilter holds per-street action lists
 * and optional street and player-count conditions, is serialized with protobuf, and tests one
 * hand's data against all of them at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    public class BuyInGroupPolicy : ITournamentSummaryGroupPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroup(DataModel.PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
        {
            // The key keeps the buy-in net of rake. For example, BuyIn 11 and Rake 1 give BuyIn 10
            // and Rake 1, and BuyInTotal returns 11 again. When BuyIn is null, both parts are
            // null.
            return new BuyinRake
            {
                BuyIn = (tournamentInfo.BuyIn != null) ? ((double)(tournamentInfo.BuyIn - tournamentInfo.Rake).Value).Rounded(2) : (double?)null,
                Rake = (tournamentInfo.BuyIn != null) ? Math.Round(tournamentInfo.Rake.Value, 2) : (double?)null,
                Currency = tournamentInfo.Currency,
            };
        }
    }
 
    /// <summary>
    /// Because this is a struct, the default ValueType.Equals compares all three fields. Two
    /// tournaments with the same net buy-in, rake and currency therefore produce equal keys.
    /// </summary>
    public struct BuyinRake : IHasCurrency
    {
        public double? BuyIn;
        public double? Rake;
        public Currencies Currency { get; set; }
 
        /// <summary>
        /// Lifted addition gives null when either part is null. Otherwise the sum is rounded to two
        /// places to absorb floating-point drift.
        /// </summary>
        public double? BuyInTotal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (BuyIn + Rake)?.Rounded(2); }
        }
    }
 
    public class BuyinReportSorter : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(object x, object y)
        {
            // Both rows must be TournamentWinningsRow with a BuyinRake title; any other object
            // makes the cast throw.
            BuyinRake row1 = ((TournamentWinningsRow)x).Title.Cast<BuyinRake>(),
                row2 = ((TournamentWinningsRow)y).Title.Cast<BuyinRake>();
            // A missing total counts as 0, so undefined buy-ins sort together with zero-cost
            // tournaments.
            double buyIn1 = row1.BuyInTotal ?? 0,
                buyIn2 = row2.BuyInTotal ?? 0;
            // Multiplying by -1 flips the ascending comparison for descending order without a
            // second comparison path.
            return buyIn1.CompareTo(buyIn2) * (SortDirection == ListSortDirection.Ascending ? 1 : -1);
        }
    }
 
    public class BuyinsReportRowTitleConverter : IReportRowTitleConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Convert(object rowTitle)
        {
            var row = (BuyinRake)rowTitle;
            string currencyAbbr = row.Currency.ToAbbreviation();
 
            // A null BuyIn is checked first, so an undefined buy-in shows the shared Undefined
            // text whatever the currency.
            if (row.BuyIn == null)
                return ZenreVex.Properties.Common.Undefined;
            // For points the title shows only the buy-in, with no rake part.
            if (row.Currency == Currencies.Points)
                return $"{row.Currency.ToAbbreviation()}{row.BuyIn}";
            // With BuyIn 10 and Rake 1 this yields the abbreviation, 10, a plus sign, the
            // abbreviation again, and 1. A null Rake interpolates as empty text after the second
            // abbreviation.
            return $"{currencyAbbr}{row.BuyIn}+{currencyAbbr}{row.Rake}";
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanConvert(object rowTitle)
        {
            return rowTitle is BuyinRake;
        }
    }
 
    public class RoomsTournamentsReportGroupPolicy : ITournamentSummaryGroupPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroup(DataModel.PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
        {
            return tournamentInfo.Room;
        }
    }
 
    public class TournamentTypeReportGroupPolicy : ITournamentSummaryGroupPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroup(DataModel.PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
        {
            return DataModel.TournamentType.FromTournamentInfo(tournamentInfo);
        }
    }
 
    public class TournamentTypeSorter : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(object x, object y)
        {
            // Each argument may be a TournamentWinningsRow, whose Title holds the type, or a
            // LastTournamentsReportRow, whose Type is read directly. This lets one sorter serve
            // both reports.
            DataModel.TournamentType type1 =
                    (x is TournamentWinningsRow) ? ((TournamentWinningsRow) x).Title.Cast<DataModel.TournamentType>() :
                            ((LastTournamentsReportRow) x).Type,
                type2 = (y is TournamentWinningsRow) ? ((TournamentWinningsRow)y).Title.Cast<DataModel.TournamentType>() :
                        ((LastTournamentsReportRow)y).Type;
            // For descending order the operands are swapped rather than the result negated.
            return (SortDirection == ListSortDirection.Ascending) ? type1.CompareTo(type2) : type2.CompareTo(type1);
        }
    }
 
    /// <summary>
    /// Fields are serialized by their ProtoMember numbers, so those numbers must not be reused or
    /// changed if stored filters are to keep loading.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class ReportHandDataActionFilter: IEquatable<ReportHandDataActionFilter>
    {
        [ProtoBuf.ProtoMember(1)]
        public List<PreflopActionRows> PreflopActionRows;
 
        [ProtoBuf.ProtoMember(2)]
        public List<PostflopActionRows> FlopActionRows;
 
        [ProtoBuf.ProtoMember(3)]
        public List<PostflopActionRows> TurnActionRows;
 
        [ProtoBuf.ProtoMember(4)]
        public List<PostflopActionRows> RiverActionRows;
 
        [ProtoBuf.ProtoMember(5)]
        public List<PreflopActionFacing> PreflopActionFacing;
 
        [ProtoBuf.ProtoMember(6)]
        public Streets? AllInStreet;
 
        [ProtoBuf.ProtoMember(9)]
        public Streets? LastStreet;
 
        [ProtoBuf.ProtoMember(10)]
        public PlayersCountOnFlop? PlayersCountOnFlop;
 
        /// <summary>
        /// IsRequired makes protobuf-net write this bool even when it is false, instead of dropping
        /// it as a default value.
        /// </summary>
        [ProtoBuf.ProtoMember(11, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetPreflop;
 
        [ProtoBuf.ProtoMember(12, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetFlop;
 
        [ProtoBuf.ProtoMember(13, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetTurn;
 
        [ProtoBuf.ProtoMember(14, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetRiver;

        /// <summary>
        /// All five lists start empty, so Hits, HitsAllHands and Equals can read Count and elements
        /// without null checks. An empty list means "no restriction".
        /// </summary>
        public ReportHandDataActionFilter()
        {
            PreflopActionRows = new List<PreflopActionRows>();
            FlopActionRows = new List<PostflopActionRows>();
            TurnActionRows = new List<PostflopActionRows>();
            RiverActionRows = new List<PostflopActionRows>();
            PreflopActionFacing = new List<PreflopActionFacing>();
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hits(DataModel.ReportHandData data)
        {
                // Every condition group is ANDed, while the entries within one list are ORed, so
                // any single match passes that street. When a street's IsLastPlayersActionOnStreet
                // flag is set, the hand's row must equal an entry exactly. Otherwise it only needs
                // to start with one, via ActionRowsHelper.StartsWith(hand row, entry). For
                // example, a flop list holding one entry with the flag false passes every hand
                // whose flop row begins with that entry. Null optional values skip their test.
                if ((PreflopActionFacing.Count == 0 || 
                            PreflopActionFacing.Any(x => x == data.PreflopActionFacing)) &&
                        //preflop
                        (PreflopActionRows.Count == 0 ||
                            (((IsLastPlayersActionOnStreetPreflop) ?
                                PreflopActionRows.Any(x => x == data.PreflopActionRow) :
                                PreflopActionRows.Any(x => ActionRowsHelper.StartsWith(data.PreflopActionRow, x))))) &&
                        //flop
                        (FlopActionRows.Count == 0 ||
                            (((IsLastPlayersActionOnStreetFlop) ?
                                FlopActionRows.Any(x => x == data.FlopActionRow) :
                                FlopActionRows.Any(x => ActionRowsHelper.StartsWith(data.FlopActionRow, x))))) &&
                        //turn
                        (TurnActionRows.Count == 0 ||
                            (((IsLastPlayersActionOnStreetTurn) ?
                                TurnActionRows.Any(x => x == data.TurnActionRow) :
                                TurnActionRows.Any(x => ActionRowsHelper.StartsWith(data.TurnActionRow, x))))) &&
                        //river
                        (RiverActionRows.Count == 0 || (((IsLastPlayersActionOnStreetRiver) ?
                                RiverActionRows.Any(x => x == data.RiverActionRow) :
                                RiverActionRows.Any(x => ActionRowsHelper.StartsWith(data.RiverActionRow, x))))) &&
                        ((!AllInStreet.HasValue || AllInStreet == data.AllInStreet) &&
                        //last street
                        (!LastStreet.HasValue || (data.LastStreet == LastStreet.Value)) &&
                        (!PlayersCountOnFlop.HasValue || data.PlayersCountOnFlop == PlayersCountOnFlop.Value)))
                    return true;
            return false;
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsAllHands()
        {
            // True only when no list has entries and no optional condition is set, which is
            // exactly when Hits passes every hand. The IsLast flags are ignored because they only
            // change how non-empty lists match.
            if (PreflopActionRows.Count != 0)
                return false;
            if (FlopActionRows.Count != 0 ||
                    TurnActionRows.Count != 0 ||
                    RiverActionRows.Count != 0 || PreflopActionFacing.Count != 0)
                return false;
            if (AllInStreet.HasValue || LastStreet.HasValue)
                return false;
            return !PlayersCountOnFlop.HasValue;
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(ReportHandDataActionFilter other)
        {
            // Lists are compared as multisets regardless of order. object.Equals on the nullable
            // fields treats two nulls as equal. The bool flags are compared too, so two filters
            // differing only in an unused flag are not equal.
            return ListExtensions.ContainstSameElementsRegardlessOrder(PreflopActionFacing, other.PreflopActionFacing) &&
                ListExtensions.ContainstSameElementsRegardlessOrder(PreflopActionRows, other.PreflopActionRows) &&
                ListExtensions.ContainstSameElementsRegardlessOrder(FlopActionRows, other.FlopActionRows) &&
                ListExtensions.ContainstSameElementsRegardlessOrder(TurnActionRows, other.TurnActionRows) &&
                ListExtensions.ContainstSameElementsRegardlessOrder(RiverActionRows, other.RiverActionRows) &&
                object.Equals(AllInStreet, other.AllInStreet) &&
                object.Equals(LastStreet, other.LastStreet) &&
                object.Equals(PlayersCountOnFlop, other.PlayersCountOnFlop) &&
                IsLastPlayersActionOnStreetPreflop == other.IsLastPlayersActionOnStreetPreflop &&
                IsLastPlayersActionOnStreetFlop == other.IsLastPlayersActionOnStreetFlop &&
                IsLastPlayersActionOnStreetTurn == other.IsLastPlayersActionOnStreetTurn &&
                IsLastPlayersActionOnStreetRiver == other.IsLastPlayersActionOnStreetRiver;
        }
    }
}
