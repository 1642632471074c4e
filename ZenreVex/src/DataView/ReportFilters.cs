/*
 * Decides which hands get into a report and labels each hand's game type. A ReportFilterHelper is
 * built with a ReportFilter and then fed hands one at a time through ProcessReportHandData. For
 * each hand it keeps a running session length, applies the hand-level ReportHandDataFilter, and
 * for tournament reports also checks the rebuy range and a TournamentInfoFilter looked up by
 * tournament id. Both filter classes are protobuf contracts with field-by-field equality. Their
 * HitsAllHands checks tell the helper which checks it can skip.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Holds the state for one pass over a sequence of hands, so a new instance (or fresh fields)
    /// is needed before a new set of hands is scanned, otherwise the session clock carries over.
    /// </summary>
    public class ReportFilterHelper
    {
        private readonly bool _isTourneyReport;
        private readonly PlayerStatisticsData _playerStatisticsData;

        #region Variables for filter reseting before iterating on new set of hands

        private ReportFilter _reportFilter;

        public ReportFilter ReportFilter
        {
            get { return _reportFilter; }
            set { _reportFilter = value; }
        }

        /// <summary>
        /// These three flags are computed once from the filter passed to the constructor, so a
        /// filter assigned later through ReportFilter is still checked against them.
        /// </summary>
        private bool _isEmptySessionLengthFilter;
        private bool _isEmptyTournamentFilter;
        private bool _isEmptyRebuysFilter;
        private TournamentInfoRepository _tournamentInfoRepository;

        /// <summary>
        /// Running length of the current session and the date of the previous hand, both updated
        /// only when a session-length filter is active.
        /// </summary>
        private TimeSpan _currentSessionLength;
        private DateTime _lastProcessedDate;

        #endregion

        public ReportFilterHelper(ReportFilter reportFilter, bool isTourneyReport, PlayerStatisticsData playerStatisticsData, TournamentInfoRepository tournamentInfoRepository)
        {
            _reportFilter = reportFilter;
            _isTourneyReport = isTourneyReport;
            _playerStatisticsData = playerStatisticsData;
            _tournamentInfoRepository = tournamentInfoRepository;
            // The session-length filter counts as empty when its range overlaps the default
            // zero-to-infinity range, and then no session clock is kept at all.
            _isEmptySessionLengthFilter = reportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Overlaps(Range.ZeroToInf);
            _isEmptyTournamentFilter = reportFilter.TournamentInfoFilter.HitsAllHands();
            _isEmptyRebuysFilter = reportFilter.IsRebuysRangeDefault;
        }

        /// <summary>
        /// Returns true when the hand passes every active filter. Cash reports use only the hand
        /// filter and the session length. Tournament reports also check rebuys and tournament info,
        /// and each failing check returns false straight away.
        /// </summary>
        public bool ProcessReportHandData(ReportHandData data)
        {
            // The clock is advanced before any filter can return, so rejected hands still move the
            // session forward. The running sum assumes hands arrive in ascending date order.
            if (!_isEmptySessionLengthFilter) //session length is needed only when it is filtered
            {
                // A gap larger than the allowed inactivity starts a new session at zero. On the
                // first hand _lastProcessedDate is still the DateTime default, so the gap is huge
                // and the session starts at zero. For example, gaps of 5 and 10 minutes give 15
                // minutes, and a following long gap resets it to 0.
                if (data.Date - _lastProcessedDate > SessionsHelper.MaxInactiveIntervalInSession)
                    _currentSessionLength = new TimeSpan(0);
                else
                    _currentSessionLength += data.Date - _lastProcessedDate;

                _lastProcessedDate = data.Date;
            }

            if (!_isTourneyReport)
            {
                return ReportFilter.ReportHandDataFilter.Hits(data) && (_isEmptySessionLengthFilter || this.ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes));
            }

            if (!_isEmptyRebuysFilter)
            {
                // A tournament with no summary is treated as having 0 rebuys, so it still passes a
                // range that includes 0.
                var rebuysCount = _playerStatisticsData.TournamentSummaries.GetSummary(data.TournamentId)?.RebuysCount ?? 0;
                if (!ReportFilter.RebuysRange.Contains(rebuysCount))
                    return false;
            }

            if (!_isEmptyTournamentFilter)
            {
                // When the tournament filter is active, a hand whose tournament has no stored info
                // is rejected.
                var tInfo = _tournamentInfoRepository.Get(data.TournamentId);
                if (tInfo == null || !ReportFilter.TournamentInfoFilter.Hits(tInfo))
                    return false;
            }

            if (!this.ReportFilter.ReportHandDataFilter.Hits(data)) return false;

            return _isEmptySessionLengthFilter || this.ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes);
        }
    }

    /// <summary>
    /// Flat description of a hand's game, built from ReportHandData and turned into a short label
    /// by ToString.
    /// </summary>
    public struct ReportGameType
    {
        public bool IsHoldem;
        public bool IsNoLimit;
        public bool IsPotLimit;
        public bool IsLimit;
        public bool IsCash;
        public bool IsTourney;
        public bool IsZoom;
        public bool IsCap;
        public int TableSize;
        public int BBAmount;
        public Currencies Currency;
        public bool HasStraddle;

        public static ReportGameType FromReportHandData(ReportHandData data)
        {
            bool isTourney = data.IsTourney;
            var info = new ReportGameType()
            {
                IsNoLimit = !data.IsLimit && !data.IsPotLimit,
                IsLimit = data.IsLimit,
                IsPotLimit = data.IsPotLimit,
                IsCash = !isTourney,
                IsTourney = isTourney,
                IsCap = data.IsCap,
                IsZoom = data.IsZoom,
                TableSize = data.InitialPlayersCount == 2 ? 2 : data.TableSize,
                BBAmount = data.BBAmount,
                Currency = data.Currency,
                HasStraddle = data.HasStraddle
            };

            return info;
        }

        public override string ToString()
        {
            string result;
            // Limit games print small/big bet from BBAmount with integer division by 100, so a
            // BBAmount of 400 gives "LIM 4/8" with the currency abbreviation after each number.
            if (IsLimit)
                result = string.Format("LIM {0}{1}/{2}{3}, {4}", BBAmount / 100, Currency.ToAbbreviation(), (BBAmount / 100) * 2, Currency.ToAbbreviation(), TableSize == 2 ? "HU" : TableSize + "max");
            else
                result = string.Format("{0}{1}{2}{3}, {4}",
                    IsNoLimit ? "NL " : IsLimit ? "LIM " : "PL ",
                    BBAmount, Currency.ToAbbreviation(),
                    HasStraddle ? ", Straddle" : null,
                    TableSize == 2 ? "HU" : TableSize + "max");
            if (IsCap)
                result += ", CAP";
            if (IsZoom)
                result += ", Fast";
            return result;
        }
    }

    /// <summary>
    /// Hand-level criteria serialized with protobuf-net, where each ProtoMember number identifies a
    /// field in stored data. The constructor's ranges are the unfiltered defaults that HitsAllHands
    /// compares against.
    /// </summary>
    [ProtoContract]
    public class ReportHandDataFilter : IEquatable<ReportHandDataFilter>
    {
        [ProtoMember(1)] public Rooms? Room = null;
        [ProtoMember(2)] public Range FishCount = null;
        [ProtoMember(3)] public Range BbAmount = null;
        [ProtoMember(4)] public bool IsZoom = false;
        [ProtoMember(5)] public bool IsCap = false;
        [ProtoMember(6)] public bool IsLimit = false;
        [ProtoMember(7)] public bool IsPotLimit = false;
        [ProtoMember(8)] public Range PlayersInHand = null;
        [ProtoMember(9)] public Range TableSize = null;
        [ProtoMember(10)] public Range InitialStacksize = null;
        [ProtoMember(11)] public bool? WentToShowdown = null;
        [ProtoMember(12)] public int? DistanceToFish = null;
        [ProtoMember(13)] public Range MaxFishVpip = null;
        [ProtoMember(14)] public bool IsNoLimit = false;
        [ProtoMember(15)] public bool IsHoldem = false;
        [ProtoMember(16)] public bool IsOmaha = false;
        [ProtoMember(17)] public Range CurrentSessionLengthMinutes = null;
        [ProtoMember(18)] public PreflopRangeHoldem PreflopRange = null;
        [ProtoMember(19)] public bool WonHand = false;
        [ProtoMember(20)] public bool SomeonePostedBlindsOutOfQueue = false;
        [ProtoMember(21)] public ReportHandDataActionFilter ActionFilter = null;
        [ProtoMember(22)] public Positions PlayerPositions = Positions.None;
        [ProtoMember(23)] public Positions PositionsOfFirstRaiser = Positions.None;
        [ProtoMember(24)] public bool IsInPositionFlop = false;
        [ProtoMember(25)] public bool IsOutOfPositionFlop = false;
        [ProtoMember(26)] public bool IsRegularTable = false;
        [ProtoMember(27)] public int DatePlayedHourLeft = 0;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is zero.
        /// </summary>
        [ProtoMember(28, IsRequired = true)] public int DatePlayedHourRight = 0;
        /// <summary>
        /// One shared instance, so changes made through it are seen by every user of Default.
        /// </summary>
        public static ReportHandDataFilter Default = new ReportHandDataFilter();

        public ReportHandDataFilter()
        {
            FishCount = new Range(0, 9);
            BbAmount = new Range(0, double.PositiveInfinity);
            PlayersInHand = new Range(2, 10);
            TableSize = new Range(2, 10);
            InitialStacksize = new Range(0, double.PositiveInfinity);
            MaxFishVpip = new Range(0, 100);
            CurrentSessionLengthMinutes = new Range(0, double.PositiveInfinity);
            ActionFilter = new ReportHandDataActionFilter();
        }

        /// <summary>
        /// The cheaper rejections come first: fish VPIP, fish distance, preflop range and room. The
        /// large conjunction covers the remaining criteria. Pot-limit, limit and the played hour
        /// are checked only after it passes.
        /// </summary>
        public bool Hits(ReportHandData data)
        {
            // A narrowed fish-VPIP range, meaning one that does not overlap 0–100, requires the
            // hand's max fish VPIP to lie inside it. The last clause of the conjunction then also
            // requires at least one fish.
            if (!MaxFishVpip.Overlaps(Range.ZeroTo100) && !MaxFishVpip.Contains(data.MaxFishVpip))
                return false;
            if (DistanceToFish != null && !HitsFishDistance(data.Position, data.FishPositions, data.InitialPlayersCount, data.FishCount, data.HasStraddle))
                return false;
            if (PreflopRange != null)
            {
                // A hand without a hole-card cell number cannot be placed in the preflop grid, so
                // any preflop-range filter rejects it.
                if (data.HoleCardsCellNmb == null)
                    return false;
                if (!PreflopRange.Range[data.HoleCardsCellNmb.Value])
                    return false;
            }

            if (Room != null)
            {
                if (data.Room != Room.Value)
                    return false;
            }

            // A boolean flag left false means "don't care", and true requires the matching hand
            // property. For example, IsNoLimit true admits only hands that are neither limit nor
            // pot limit, and IsHoldem true admits only non-Omaha hands.
            if (FishCount.Contains(data.FishCount) &&
                BbAmount.Contains(data.BbAmountInDollarsOrChips) &&
                (IsZoom == false || data.IsZoom == IsZoom) &&
                (IsCap == false || data.IsCap == IsCap) &&
                (IsRegularTable == false || data.IsRegularTable == IsRegularTable) &&
                ActionFilter.Hits(data) &&
                (PlayerPositions == Positions.None || PlayerPositions.Intersect(data.Position)) &&
                (PositionsOfFirstRaiser == Positions.None || (data.PositionOfFirstRaiser != null && PositionsOfFirstRaiser.Intersect((Positions)data.PositionOfFirstRaiser))) &&
                (IsInPositionFlop == false || data.IsInPositionFlop == true) &&
                (IsOutOfPositionFlop == false || data.IsOutOfPositionFlop == true) &&
                (WonHand == false || data.WonHand == true) &&
                (SomeonePostedBlindsOutOfQueue == false || data.SomeonePostedBlindsOutOfQueue == true) &&

                (IsNoLimit == false || (data.IsLimit || data.IsPotLimit) == false) && 

                (IsHoldem == false || data.IsOmaha == false) &&
                (IsOmaha == false || data.IsOmaha == true) &&
                PlayersInHand.Contains(data.InitialPlayersCount) &&
                TableSize.Contains(data.TableSize) &&
                InitialStacksize.Contains(((double) data.InitialStackSize) / ((double) data.BBAmount)) &&
                (WentToShowdown == null || data.WentToSd == WentToShowdown) &&
                (MaxFishVpip.Overlaps(Range.ZeroTo100) || (data.FishCount > 0)))
            {
                if (IsPotLimit)
                    if (data.IsPotLimit == false)
                        return false;
                if (IsLimit)
                {
                    if (data.IsLimit == false)
                        return false;
                }
                return HitsDatePlayedHour(data.Date);
            }
            return false;
        }

        /// <summary>
        /// Both ends at 0 means no hour filter. The bounds are inclusive. When left is greater than
        /// right the window wraps past midnight, so 22–3 admits hours 22, 23 and 0 to 3 and rejects
        /// 10. A window of 9–17 admits 9 through 17.
        /// </summary>
        public bool HitsDatePlayedHour (DateTime datePlayed)
        {
            if (DatePlayedHourLeft == 0 && DatePlayedHourRight == 0)
                return true;
            if (DatePlayedHourLeft > DatePlayedHourRight)
                if (datePlayed.Hour >= DatePlayedHourLeft)
                    return true;
                else
                    return datePlayed.Hour <= DatePlayedHourRight;
            if (DatePlayedHourLeft > datePlayed.Hour)
                return false;
            return datePlayed.Hour <= DatePlayedHourRight;
        } 

        /// <summary>
        /// True when every criterion matches the constructor defaults or is switched off. Ranges
        /// are compared through Overlaps with a fresh default instance, and a preflop range that is
        /// present but empty also counts as unfiltered.
        /// </summary>
        public bool HitsAllHands()
        {
            var defaultf = new ReportHandDataFilter();
            if (this.ActionFilter.HitsAllHands() && 
                FishCount.Overlaps(defaultf.FishCount) &&
                BbAmount.Overlaps(defaultf.BbAmount) &&
                IsZoom == false &&
                IsCap== false &&
                IsLimit == false &&
                IsRegularTable == false &&
                IsPotLimit == false &&
                IsNoLimit == false &&
                IsInPositionFlop == false &&
                IsOutOfPositionFlop == false &&
                WonHand == false &&
                SomeonePostedBlindsOutOfQueue == false &&
                IsHoldem == false && 
                IsOmaha == false &&
                PlayersInHand.Overlaps(defaultf.PlayersInHand) &&
                PlayerPositions == Positions.None &&
                PositionsOfFirstRaiser == Positions.None &&
                TableSize.Overlaps(defaultf.TableSize) &&
                InitialStacksize.Overlaps(defaultf.InitialStacksize) &&
                CurrentSessionLengthMinutes.Overlaps(defaultf.CurrentSessionLengthMinutes) &&
                Room == null &&
                (PreflopRange == null || PreflopRange.IsEmpty) &&
                WentToShowdown == null &&
                DistanceToFish == null &&
                MaxFishVpip.Overlaps(defaultf.MaxFishVpip)&&
                DatePlayedHourLeft == 0 &&
                DatePlayedHourRight == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Only hands with exactly one fish can match. The distance must not exceed half the player
        /// count, with integer division, so 3 for six players. The player's position is then
        /// shifted by DistanceToFish, with straddle taken into account, and tested bitwise against
        /// the fish positions. The tableSize argument receives the hand's initial player count.
        /// </summary>
        private bool HitsFishDistance(Positions playerPosition, Positions fishPositions, int tableSize, int fishCount, bool straddle)
        {
            if (fishPositions == Positions.None)
                return false;
            switch (fishCount)
            {
                case 1:
                    int distanceToPlayer = Math.Abs((int) DistanceToFish);
                    if (distanceToPlayer > (tableSize / 2))
                        return false;
                    return (fishPositions & playerPosition.GetPositionShifted((int) DistanceToFish, tableSize, straddle)) > 0;
            }
            return false;
        }

        /// <summary>
        /// Compares every serialized field, using value equality for ranges and the action filter.
        /// The static Equals used for PreflopRange treats two nulls as equal.
        /// </summary>
        public bool Equals(ReportHandDataFilter other)
        {
            if (Room == other.Room && IsZoom == other.IsZoom && IsCap == other.IsCap && 
                IsLimit == other.IsLimit && IsPotLimit == other.IsPotLimit && IsNoLimit == other.IsNoLimit
                 && IsHoldem == other.IsHoldem && IsOmaha == other.IsOmaha && IsInPositionFlop == other.IsInPositionFlop &&
                IsOutOfPositionFlop == other.IsOutOfPositionFlop && PositionsOfFirstRaiser == other.PositionsOfFirstRaiser && PlayerPositions == other.PlayerPositions
                && FishCount.Equals(other.FishCount) && BbAmount.Equals(other.BbAmount) && PlayersInHand.Equals(other.PlayersInHand) &&
                TableSize.Equals(other.TableSize) && InitialStacksize.Equals(other.InitialStacksize) &&
                WentToShowdown == other.WentToShowdown && DistanceToFish == other.DistanceToFish && MaxFishVpip.Equals(other.MaxFishVpip) &&
                CurrentSessionLengthMinutes.Equals(other.CurrentSessionLengthMinutes) && Equals(PreflopRange, other.PreflopRange) 
                && ActionFilter.Equals(other.ActionFilter)
                && IsRegularTable == other.IsRegularTable
                && WonHand == other.WonHand
                && SomeonePostedBlindsOutOfQueue == other.SomeonePostedBlindsOutOfQueue
                && DatePlayedHourLeft == other.DatePlayedHourLeft
                && DatePlayedHourRight == other.DatePlayedHourRight
                )
                return true;
            return false;
        }
    }

    /// <summary>
    /// Tournament-level criteria for tournament reports, checked against TournamentInfo from the
    /// repository. The defaults set in the constructor are what HitsAllHands treats as unfiltered.
    /// </summary>
    [ProtoContract]
    public class TournamentInfoFilter : IEquatable<TournamentInfoFilter>
    {
        [ProtoMember(1)] public Range BuyIn = null;
        [ProtoMember(2)] public Range InitialStacksizeInBb = null;
        [ProtoMember(3)] public bool HasBounty = false;
        [ProtoMember(4)] public Rooms? Room = null;
        [ProtoMember(5)] public Range TableSize = null;
        [ProtoMember(6)] public Range TotalPlayers = null;

        public TournamentInfoFilter()
        {
            BuyIn = new Range(0, double.PositiveInfinity);
            InitialStacksizeInBb = new Range(0, double.PositiveInfinity);
            TableSize = new Range(2, 10);
            TotalPlayers = new Range(0, double.PositiveInfinity);
        }

        public bool HitsAllHands()
        {
            if (BuyIn.Overlaps(Range.ZeroToInf) && InitialStacksizeInBb.Overlaps(Range.ZeroToInf) && HasBounty == false &&
                Room == null && TableSize.Overlaps(new Range(2, 10)) && TotalPlayers.Overlaps(Range.ZeroToInf))
                return true;
            return false;
        }

        /// <summary>
        /// A tournament with an unknown buy-in or starting stack passes that criterion only when
        /// the filter's range overlaps zero-to-infinity, so any narrowed range rejects it.
        /// HasBounty and Room apply only when set.
        /// </summary>
        public bool Hits(TournamentInfo info)
        {
            if ((info.BuyIn.HasValue ? BuyIn.Contains((double)info.BuyIn.Value) : BuyIn.Overlaps(Range.ZeroToInf)) &&
                (info.InitialStacksizeInBb.HasValue ? InitialStacksizeInBb.Contains((double)info.InitialStacksizeInBb.Value) : InitialStacksizeInBb.Overlaps(Range.ZeroToInf)) &&
                (HasBounty == false || info.HasBounty == true) &&
                (Room == null || info.Room == Room) &&
                TableSize.Contains(info.TableSize) &&
                TotalPlayers.Contains(info.TotalPlayers)
                )
                return true;
            return false;
        }

        /// <summary>
        /// Equality covers all six serialized fields, with value comparison for the ranges.
        /// </summary>
        public bool Equals(TournamentInfoFilter other)
        {
            if (BuyIn.Equals(other.BuyIn) &&
                InitialStacksizeInBb.Equals(other.InitialStacksizeInBb) && HasBounty == other.HasBounty &&
                Room == other.Room && TableSize.Equals(other.TableSize) && TotalPlayers.Equals(other.TotalPlayers))
                return true;
            return false;
        }

    }

}
