using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a preflop stat, kept as small records in date order (oldest first), with the
    /// raise and call counts the diagram shows next to them.
    /// </summary>
    [ProtoContract]
    public class PreflopDiagramDataMemoryLight
    {
        [ProtoMember(1)] public List<PreflopCellHandData> PreflopCellDatas = new List<PreflopCellHandData>();
        [ProtoMember(2)] public int RaiseCases;
        [ProtoMember(3)] public int RaiseOpps;
        [ProtoMember(4)] public int CallCases;
        [ProtoMember(5)] public int CallOpps;

        /// <summary>
        /// Adds a hand to the cell of its hole cards. With insert the hand is placed by its date
        /// among the hands already there, otherwise it is appended. Unless duplicates are allowed,
        /// a hand already present with the same sizing id is not added again.
        /// </summary>
        public void AddHand(PocketCards pocketCards, int handId, bool insert, bool isVsHero, ushort datePlayedMask, bool isRaise, int betSizingId, double actionProfit, bool isAfterRaiseAction, bool allowDuplicates)
        {
            if (!allowDuplicates && PreflopCellDatas.Any(x => x.HandId == handId && x.BetSizingId == betSizingId))
                return;

            var data = new PreflopCellHandData
            {
                HandId = handId,
                CellNmb = (byte)(int)pocketCards.GetPreflopCellNmb(),
                DatePlayedMask = datePlayedMask,
                BetSizingId = betSizingId,
                ActionProfit = (float)actionProfit,
                IsVsHero = isVsHero,
                IsRaise = isRaise,
                IsAfterRaiseAction = isAfterRaiseAction
            };

            if (!insert)
            {
                PreflopCellDatas.Add(data);
                return;
            }

            int index = PreflopCellDatas.FindLastIndex(x => x.DatePlayedMask <= datePlayedMask);
            PreflopCellDatas.Insert(index + 1, data);
        }

        public void IncrementRaiseStat(bool isCase, bool isOpp)
        {
            RaiseCases += isCase ? 1 : 0;
            RaiseOpps += isOpp ? 1 : 0;
        }

        public void IncrementCallStat(bool isCase, bool isOpp)
        {
            CallCases += isCase ? 1 : 0;
            CallOpps += isOpp ? 1 : 0;
        }

        public bool IsEmpty()
        {
            return PreflopCellDatas.Count == 0;
        }

        /// <summary>
        /// Adds the other diagram's hands, keeping date order, and its counts.
        /// </summary>
        public PreflopDiagramDataMemoryLight AddData(PreflopDiagramDataMemoryLight other)
        {
            PreflopCellDatas = PreflopCellDatas.Concat(other.PreflopCellDatas).OrderBy(x => x.DatePlayedMask).ToList();
            RaiseCases += other.RaiseCases;
            RaiseOpps += other.RaiseOpps;
            CallCases += other.CallCases;
            CallOpps += other.CallOpps;
            return this;
        }

        /// <summary>
        /// The hands to show, by cell and side: only those against hero when onlyVsHero is set,
        /// only those of one bet sizing when betSizingId is not 0, only cells in range when a
        /// range is given, and none where a villain raised or bet afterwards when
        /// excludeIfFacedRaiseOrBet is set. With toSort each cell lists its newest hands first;
        /// with distinctHands a hand kept under several sizings is listed once.
        /// </summary>
        public PreflopDiagramDataProxy GetDataProxy(bool onlyVsHero, int betSizingId, bool toSort, bool[] range, bool excludeIfFacedRaiseOrBet, bool distinctHands)
        {
            IEnumerable<PreflopCellHandData> hands = PreflopCellDatas.Where(x => (!onlyVsHero || x.IsVsHero)
                && (betSizingId == 0 || x.BetSizingId == betSizingId)
                && (range == null || range[x.CellNmb])
                && (!excludeIfFacedRaiseOrBet || !x.IsAfterRaiseAction));
            if (toSort)
                hands = hands.OrderByDescending(x => x.DatePlayedMask).ThenByDescending(x => x.HandId);

            var callHands = new Dictionary<byte, List<int>>();
            var raiseHands = new Dictionary<byte, List<int>>();
            foreach (PreflopCellHandData hand in hands)
            {
                List<int> cellHands = (hand.IsRaise ? raiseHands : callHands).GetOrCreate(hand.CellNmb);
                if (!distinctHands || !cellHands.Contains(hand.HandId))
                    cellHands.Add(hand.HandId);
            }
            return new PreflopDiagramDataProxy(callHands, raiseHands);
        }

        /// <summary>
        /// Every hand of the diagram once, newest first; only raise hands when isRaise is true,
        /// only call hands when it is false.
        /// </summary>
        public IEnumerable<int> GetHandsIdsAll(bool? isRaise)
        {
            return PreflopCellDatas.Where(x => isRaise == null || x.IsRaise == isRaise.Value)
                .OrderByDescending(x => x.DatePlayedMask).ThenByDescending(x => x.HandId)
                .Select(x => x.HandId)
                .Distinct();
        }

        public PreflopDiagramDataMemoryLight Clone()
        {
            return new PreflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
