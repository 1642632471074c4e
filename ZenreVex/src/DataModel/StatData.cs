/*
 * Accumulates hit statistics for one filter: how often an action was taken (Cases) out of how
 * often it was possible (Opportunities), plus won-hand and showdown counts, running action-profit
 * figures and several nested breakdowns. Update consumes one CheckFilterData at a time and fans it
 * out to the preflop or postflop diagram data, per-board-group stats, next-action stats,
 * bet-sizing data and date buckets. AddData merges another StatData into this one, matching nested
 * entries by id or start date. The lazy getters create each nested collection on first use, so
 * callers never see null from them. The running counters are updated last, because the profit mean
 * and deviation updates rely on the previous Cases count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;
using Action = System.Action;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Serialized with protobuf-net. Each ProtoMember number is the wire tag, so changing or
    /// reusing a number stops previously stored data from reading back into the same member.
    /// </summary>
    [ProtoContract]
    public class StatData
    {
        #region Fields

        /// <summary>
        /// Number of times the filtered action was actually taken; this is the numerator of
        /// StatValue and the denominator of the won-hand and went-to-showdown ratios.
        /// </summary>
        [ProtoMember(1)] public int Cases;

        private float _amountWon;

        /// <summary>
        /// The tag sits on the property rather than on the backing field, so protobuf reads and
        /// writes through the getter and setter.
        /// </summary>
        [ProtoMember(17)]
        public float AmountWon
        {
            get { return _amountWon; }
            set { _amountWon = value; }
        }

        /// <summary>
        /// Number of times the filtered action was possible, which is the denominator of StatValue
        /// and StatValueDouble.
        /// </summary>
        [ProtoMember(2)] public int Opportunities;
        [ProtoMember(3)] public PreflopDiagramDataMemoryLight PreflopDiagramData;
        [ProtoMember(4)] public PostflopDiagramDataMemoryLight PostflopDiagramData;

        /// <summary>
        /// Cases and opportunities counted only when the CheckFilterData is marked IsVsHero; they
        /// are reported through VsHeroStatValue.
        /// </summary>
        [ProtoMember(5)] public int VsHeroCases;
        [ProtoMember(6)] public int VsHeroOpps;

        /// <summary>
        /// Date buckets used for the recent-days statistic. AddData matches buckets by exact
        /// StartDate, and Update finds a bucket by checking whether its StartDate..EndDate range
        /// contains the hand's date hash.
        /// </summary>
        [ProtoMember(7)] public List<StatDataPeriodical> StatDatasByPreriod;

        /// <summary>
        /// One entry per board group, identified by BoardGroupId; AddData and Update both look
        /// entries up by that id.
        /// </summary>
        [ProtoMember(8)] public List<BoardGroupStatData> BoardStatDatas;

        /// <summary>
        /// Holds next-action counts for the hero and for the villain. Update feeds it only for
        /// cases whose HitedActionType is not Undefined.
        /// </summary>
        [ProtoMember(9)] public NextActionStatDataSet NextActionsStatDatas;
        [ProtoMember(10)] public int WonHandCases;
        [ProtoMember(11)] public int WentToSdCases;
        [ProtoMember(12)] public int WonHandAtSdCases;
        /// <summary>
        /// Per-sizing counters, incremented once for every BetSizingCheckData entry of a hand that
        /// has a HitedAction.
        /// </summary>
        [ProtoMember(13)] public BetSizingDataSet BetSizingDataSet;
        /// <summary>
        /// Sum of checkData.ActionProfit over cases that have a HitedAction, including cases whose
        /// action type is Undefined.
        /// </summary>
        [ProtoMember(14)] public float ActionProfit;
        /// <summary>
        /// Running mean of ActionProfit over cases, kept alongside ActionProfitDispersion so that
        /// both single-hand updates and merges can be done without the raw values.
        /// </summary>
        [ProtoMember(15)] public float ActionProfitAverage;
        /// <summary>
        /// Holds a standard deviation, the square root of the population variance, and not the
        /// variance itself.
        /// </summary>
        [ProtoMember(16)] public float ActionProfitDispersion;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Merges another StatData into this one and returns this for chaining; the argument is
        /// read but never modified. Where this instance lacks a nested object, it stores a Clone()
        /// of the other's object rather than sharing the same reference.
        /// </summary>
        public StatData AddData(StatData statData)
        {
            // A null list on the other side contributes nothing; a null list here is replaced by
            // cloned copies of every entry from the other side.
            if (statData.BoardStatDatas != null)
            {
                if (BoardStatDatas == null)
                {
                    BoardStatDatas = statData.BoardStatDatas.Select(x => x.Clone()).ToList();
                }
                else
                {
                    foreach (var otherBoardStatData in statData.BoardStatDatas)
                    {
                        // Entries are matched by BoardGroupId. If this list ever held duplicate
                        // ids, only the first match would receive the merged data.
                        BoardGroupStatData boardStatData = BoardStatDatas.FirstOrDefault(x => x.BoardGroupId == otherBoardStatData.BoardGroupId);
                        if (boardStatData == null)
                            BoardStatDatas.Add(otherBoardStatData.Clone());
                        else
                            boardStatData.AddData(otherBoardStatData);
                    }
                }
            }

            // Null-handling here follows the same clone-or-merge pattern as the board groups
            // above.
            if (statData.NextActionsStatDatas != null)
            {
                if (NextActionsStatDatas == null)
                {
                    NextActionsStatDatas = statData.NextActionsStatDatas.Clone();
                }
                else
                {
                    NextActionsStatDatas.AddData(statData.NextActionsStatDatas);
                }
            }

            // The plain counters are summed directly. They are not capped, so they only grow
            // unless one side carries negative values.
            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            WonHandAtSdCases += statData.WonHandAtSdCases;

            if (statData.BetSizingDataSet != null)
            {
                if (BetSizingDataSet == null)
                    BetSizingDataSet = statData.BetSizingDataSet.Clone();
                else
                    BetSizingDataSet.AddData(statData.BetSizingDataSet);
            }

            // Goes through the AmountWon property, which writes _amountWon.
            AmountWon += statData.AmountWon;

            // Skipping the block when both counts are zero avoids a division by zero; in that case
            // the average and dispersion keep their current values.
            if (statData.Cases + Cases > 0)
            {
                // This is a case-weighted mean. For example, 2 cases averaging 10 merged with 1
                // case averaging 40 gives (10·2 + 40·1) / 3 = 20.
                float averageProfit = (statData.ActionProfitAverage * statData.Cases + ActionProfitAverage * Cases) / (statData.Cases + Cases);
                // This must run before ActionProfitAverage and Cases are overwritten, because the
                // pooled formula needs both groups' old averages and counts.
                ActionProfitDispersion = GetUpdatedDisperssion(ActionProfitDispersion, ActionProfitAverage, Cases, statData.ActionProfitDispersion, statData.ActionProfitAverage, statData.Cases, averageProfit);
                ActionProfitAverage = averageProfit;
            }
            ActionProfit += statData.ActionProfit;

            // Cases is added only after the profit mean has been merged, because the weighting
            // above needs the pre-merge count.
            Cases += statData.Cases;
            Opportunities += statData.Opportunities;
            VsHeroCases += statData.VsHeroCases;
            VsHeroOpps += statData.VsHeroOpps;

            if (statData.StatDatasByPreriod != null)
            {
                if (StatDatasByPreriod == null)
                {
                    StatDatasByPreriod = statData.StatDatasByPreriod.Select(x => x.Clone()).ToList();
                }
                else
                {
                    foreach (var otherStatDataByPeriod in statData.StatDatasByPreriod)
                    {
                        // Buckets are matched only by an identical StartDate, so overlapping
                        // buckets with different starts stay as separate entries.
                        StatDataPeriodical statDataPeriodical = StatDatasByPreriod.FirstOrDefault(x => x.StartDate == otherStatDataByPeriod.StartDate);
                        if (statDataPeriodical == null)
                            StatDatasByPreriod.Add(otherStatDataByPeriod.Clone());
                        else
                            statDataPeriodical.AddData(otherStatDataByPeriod);
                    }
                }
            }

            if (statData.PreflopDiagramData != null)
            {
                if (PreflopDiagramData == null)
                    PreflopDiagramData = statData.PreflopDiagramData.Clone();
                else
                    PreflopDiagramData.AddData(statData.PreflopDiagramData);
            }

            if (statData.PostflopDiagramData != null)
            {
                if (PostflopDiagramData == null)
                    PostflopDiagramData = statData.PostflopDiagramData.Clone();
                else
                    PostflopDiagramData.AddData(statData.PostflopDiagramData);
            }

            // Returns this instance so that merges can be chained or folded.
            return this;
        }

        /// <summary>
        /// Adds only the plain counters from the other instance. Diagrams, board groups, next
        /// actions, sizings, periods, AmountWon and the profit figures are all left untouched.
        /// </summary>
        public StatData IncrementExpressionsVariables(StatData statData)
        {
            VsHeroCases += statData.VsHeroCases;
            VsHeroOpps += statData.VsHeroOpps;

            Opportunities += statData.Opportunities;
            Cases += statData.Cases;

            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            WonHandAtSdCases += statData.WonHandAtSdCases;

            return this;
        }

        /// <summary>
        /// Records one hand's filter result and returns this. The insert and
        /// allowDuplicatesInDiagram arguments are passed straight through to the diagram AddHand
        /// calls. Most of the work happens only when HitedAction is set; periodical stats, won-hand
        /// counters and Cases/Opportunities are updated for every opportunity.
        /// </summary>
        public StatData Update(CheckFilterData checkData, bool insert = true, bool allowDuplicatesInDiagram = false)
        {
            // A hand that is not an opportunity changes nothing, not even the periodical buckets.
            // Consequently, Opp is true for the rest of the method.
            if (!checkData.HitCaseOpp.Opp)
                return this;

            // AmountWon is counted even when HitedAction is null, as long as the hand is a case.
            if (checkData.HitCaseOpp.Case)
                AmountWon += (float)checkData.AmountWon;

            if (checkData.HitedAction != null)
            {
                if (checkData.HitCaseOpp.Case)
                {
                    ActionProfit += (float)checkData.ActionProfit;
                    // Cases with an Undefined action type still add to ActionProfit, but they do
                    // not move the mean or the deviation.
                    if (checkData.HitedAction.Type != ActionTypes.Undefined)
                    {
                        // Cases still holds the count from before this hand here. With no prior
                        // cases, the mean is seeded from the accumulated ActionProfit and the
                        // deviation starts at zero.
                        if (Cases == 0)
                        {
                            ActionProfitAverage = ActionProfit;
                            ActionProfitDispersion = 0f;
                        }
                        else
                        {
                            // The current ActionProfitAverage is passed in as prevAverage and then
                            // overwritten through the out parameter with the new mean.
                            ActionProfitDispersion = GetUpdatedDisperssion(ActionProfitDispersion, Cases, checkData.ActionProfit, ActionProfitAverage, out ActionProfitAverage);
                        }
                    }
                }

                // Preflop diagram entries need the player's pocket cards, so hands with unknown
                // cards are skipped.
                if (checkData.IsPreflopFilter && checkData.PlayerInHand.IsCardsKnown && checkData.HitedActionType != ActionTypes.Undefined)
                {
                    // A non-case hand is still added when the hero's last action type in the
                    // filter is known, differs from the hit action type, and the filter asks for a
                    // second diagram.
                    if (checkData.HitCaseOpp.Case
                        || checkData.LastHerosActionTypeInFilter.HasValue && checkData.LastHerosActionTypeInFilter != checkData.HitedActionType && checkData.Filter.BuildSecondDiagram)
                    {
                        // Sizings with an Undefined or Call action type are kept even when they
                        // are not cases, along with every sizing that is a case.
                        var preflopSizingIds = checkData.BetSizingData
                            .Where(x => x.Case || x.BetSizingOption.ActionType == ActionTypes.Undefined || x.BetSizingOption.ActionType == ActionTypes.Call)
                            .Select(x => x.Id);
                        // Adds the hand once per sizing id. The raise flag is true only for an
                        // actual Raise, and the last flag is true when the villain's next action
                        // was a raise or a bet.
                        Action<int> preflopAction = id =>
                            {
                                GetPreflopDiagramData().AddHand(
                                    checkData.PlayerInHand.PocketCards,
                                    checkData.Hand.IdInDatabase,
                                    insert,
                                    checkData.IsVsHero,
                                    checkData.Hand.DatePlayed.ToDateHash(),
                                    checkData.HitedActionType == ActionTypes.Raise,
                                    id,
                                    checkData.ActionProfit,
                                    (checkData.NextVillainsActionType == ActionTypes.Raise || checkData.NextVillainsActionType == ActionTypes.Bet),
                                    allowDuplicatesInDiagram);
                            };
                        // When no sizing qualifies, the hand is still added once under id 0.
                        if (!preflopSizingIds.Any())
                        {
                            preflopAction(0);
                        }
                        else
                        {
                            foreach (int id in preflopSizingIds)
                            {
                                preflopAction(id);
                            }
                        }
                    }
                }

                // Raise and call counters are kept for every preflop hand that has a HitedAction,
                // whether or not its cards are known.
                if (checkData.IsPreflopFilter)
                {
                    // A raise outcome is counted only when a raise was possible or actually
                    // happened; the first argument tells whether it was a raise.
                    if (checkData.HitedAction.IsRaisePossible || checkData.HitedAction.Type == ActionTypes.Raise)
                    {
                        GetPreflopDiagramData().IncrementRaiseStat(checkData.HitedAction.Type == ActionTypes.Raise, true);
                    }

                    // The call counter is incremented for every preflop hand, with the first
                    // argument true only when the action was a Call.
                    GetPreflopDiagramData().IncrementCallStat(checkData.HitedAction.Type == ActionTypes.Call, true);
                }

                // Postflop diagrams need the hit groups and Hit to be true. Unlike the preflop
                // branch, only sizings that are cases contribute ids.
                if (!checkData.IsPreflopFilter && checkData.HitedGroups != null && checkData.HitCaseOpp.Hit)
                {
                    var sizingIds = checkData.BetSizingData
                        .Where(x => x.Case)
                        .Select(x => x.Id);
                    Action<int> action = id =>
                        {
                            GetPostflopDiagramData().AddHand(
                                handId: checkData.Hand.IdInDatabase,
                                groupsIds: checkData.HitedGroups,
                                insert: insert,
                                isVsHeroFilter: checkData.IsVsHero,
                                boardGroupsIds: checkData.HitedBoardGroups,
                                datePlayedMask: checkData.Hand.DatePlayed.ToDateHash(),
                                id: id,
                                actionProfit: checkData.ActionProfit,
                                isAfterRaiseAction: (checkData.NextVillainsActionType == ActionTypes.Raise || checkData.NextVillainsActionType == ActionTypes.Bet), allowDuplicatesInDiagram: allowDuplicatesInDiagram);
                        };
                    // As in the preflop branch, id 0 is used when no sizing is a case.
                    if (!sizingIds.Any())
                    {
                        action(0);
                    }
                    else
                    {
                        foreach (int id in sizingIds)
                        {
                            action(id);
                        }
                    }
                }

                // Every hit board group gets its own entry, created on first sight through
                // GetOrCreate with that group id.
                if (checkData.HitedBoardGroups != null)
                {
                    foreach (ushort hitedBoardGroup in checkData.HitedBoardGroups)
                    {
                        var boardStatData = GetBoardStatDatas().GetOrCreate(x => x.BoardGroupId == hitedBoardGroup, hitedBoardGroup);
                        boardStatData.Cases += checkData.HitCaseOpp.Case ? 1 : 0;
                        // This always adds 1, because non-opportunity hands returned at the top of
                        // the method.
                        boardStatData.Opportunites += checkData.HitCaseOpp.Opp ? 1 : 0;
                        NextHerosActionsStatData nextActionData = boardStatData.GetNextHerosActionsStatData();
                        if (checkData.HitCaseOpp.Case)
                        {
                            boardStatData.ActionProfit += checkData.ActionProfit;
                        }
                        // The hero's actual next action is incremented with (true, true). Each
                        // analog type is incremented with (false, true), except that Raise is
                        // skipped when the next action did not allow a raise.
                        if (checkData.NextHerosActionType != null && checkData.HitCaseOpp.Case)
                        {
                            nextActionData.Increment((ActionTypes) checkData.NextHerosActionType, true, true);
                            checkData.NextHerosActionType.Value.GetAnalogActionTypes()
                                .ForEach(x =>
                                {
                                    if (x == ActionTypes.Raise && (!checkData.NextHerosAction.IsRaisePossible))
                                    {
                                        return;
                                    }
                                    nextActionData.Increment(x, false, true);
                                });
                        }
                    }
                }

                // The first Increment argument separates the hero's next-action entries (true)
                // from the villain's (false).
                if (checkData.HitCaseOpp.Case && checkData.HitedActionType != ActionTypes.Undefined)
                {
                    var nextActionData = GetNextActionStatDatas();
                    if (checkData.NextHerosActionType != null)
                    {
                        nextActionData.Increment(true, (ActionTypes)checkData.NextHerosActionType, true, true);
                        checkData.NextHerosActionType.Value.GetAnalogActionTypes()
                            .ForEach(x =>
                            {
                                if (x == ActionTypes.Raise && (!checkData.NextHerosAction.IsRaisePossible))
                                {
                                    return;
                                }
                                nextActionData.Increment(true, x, false, true);
                            });
                    }

                    // The villain's response is recorded either from their actual next action or,
                    // when they have none, as an inferred fold.
                    if (checkData.NextVillainsActionType != null)
                    {
                        if (checkData.HitedAction.Type == ActionTypes.Raise || checkData.HitedAction.Type == ActionTypes.Bet)
                        {
                            // After the hero bets or raises, a villain check or bet is recorded as
                            // Fold, with Call and Raise marked as the alternatives (false).
                            if (checkData.NextVillainsActionType == ActionTypes.Check || checkData.NextVillainsActionType == ActionTypes.Bet)
                            {
                                nextActionData.Increment(false, ActionTypes.Fold, true, true);
                                nextActionData.Increment(false, ActionTypes.Call, false, true);
                                nextActionData.Increment(false, ActionTypes.Raise, false, true);
                            }
                            else
                            {
                                // Otherwise the villain's actual action is recorded along with its
                                // analog types, skipping Raise when the villain's action did not
                                // allow a raise.
                                nextActionData.Increment(false, (ActionTypes) checkData.NextVillainsActionType, true, true);
                                checkData.NextVillainsActionType.Value.GetAnalogActionTypes().ForEach(x =>
                                {
                                    if (x == ActionTypes.Raise && (!checkData.NextVillainsAction.IsRaisePossible))
                                    {
                                        return;
                                    }
                                    nextActionData.Increment(false, x, false, true);
                                });
                            }
                        }
                        else
                        {
                            nextActionData.Increment(false, (ActionTypes) checkData.NextVillainsActionType, true, true);
                            checkData.NextVillainsActionType.Value.GetAnalogActionTypes().ForEach(x =>
                            {
                                if (x == ActionTypes.Raise && (!checkData.NextVillainsAction.IsRaisePossible))
                                {
                                    return;
                                }
                                nextActionData.Increment(false, x, false, true);
                            });
                        }
                    }
                    else
                    {
                        // With no villain action, a fold is recorded unless the hero's action was
                        // a call that was almost all-in. Both conditions must hold for the fold to
                        // be skipped.
                        if (checkData.HitedAction.Type != ActionTypes.Call || !checkData.HitedAction.IsAlmostAllin)
                        {
                            nextActionData.Increment(false, ActionTypes.Fold, true, true);
                            nextActionData.Increment(false, ActionTypes.Call, false, true);
                            nextActionData.Increment(false, ActionTypes.Raise, false, true);
                        }
                    }
                }

                // Every sizing entry is passed on with its own Case and Opp flags, together with
                // the hand's action type, the hero's next action and the action profit.
                if (checkData.BetSizingData.Count > 0)
                {
                    foreach (BetSizingCheckData sizingData in checkData.BetSizingData)
                    {
                        GetOrCreateBetSizingDataSet().Increment(sizingData.Id, sizingData.Case, sizingData.Opp, checkData.HitedActionType, checkData.NextHerosAction, checkData.ActionProfit);
                    }
                }

                // Hands flagged IsVsHero add to VsHeroCases and VsHeroOpps in addition to the
                // overall counters.
                if (checkData.IsVsHero)
                {
                    IncrementVsHeroStat(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);
                }
            }

            // Periodical tracking is turned off when DaysToKeepExtraStat is 0 or negative. It does
            // not require HitedAction.
            if (checkData.DaysToKeepExtraStat > 0)
            {
                IncrementPeriodicalStat(
                    checkData.Hand.DatePlayed,
                    checkData.DaysToKeepExtraStat,
                    checkData.HitCaseOpp.Case,
                    checkData.HitCaseOpp.Opp);
            }

            // For example, a winner who went to showdown adds 1 to all three counters, while a
            // winner without a showdown adds 1 only to WonHandCases.
            if (checkData.HitCaseOpp.Case)
            {
                WonHandCases += (ushort) (checkData.PlayerInHand.IsWinner ? 1 : 0);
                WentToSdCases += (ushort) (checkData.PlayerInHand.WentToSd ? 1 : 0);
                WonHandAtSdCases += (ushort) (checkData.PlayerInHand.IsWinner && checkData.PlayerInHand.WentToSd ? 1 : 0);
            }

            // This must run last, because the mean and deviation updates above rely on Cases still
            // holding the previous count.
            IncrementStat(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);
            return this;
        }

        /// <summary>
        /// Adds one value to a running mean and a population standard deviation. Example: prevCount
        /// 1, prevAverage 10, prevDisp 0, newValue 20 gives newAverage 15, diff 5, variance (1·(0 +
        /// 25) + 25) / 2 = 25, and a return value of 5.
        /// </summary>
        static float GetUpdatedDisperssion(double prevDisp, int prevCount, double newValue, double prevAverage, out float newAverage)
        {
            // Weighted mean of the old average (prevCount times) and the new value (once).
            newAverage = (float)(1.0 / (prevCount + 1.0) * (prevAverage * prevCount + newValue));
            double diff = newAverage - prevAverage;
            // The old variance plus diff² re-centres the old values on the new mean; adding the
            // new value's squared distance and dividing by n + 1 gives the new variance, whose
            // square root is returned.
            return (float)Math.Sqrt(1.0 / (prevCount + 1) * (prevCount * (prevDisp * prevDisp + (diff * diff)) + Math.Pow(newValue - newAverage, 2)));
        }

        /// <summary>
        /// Pools two groups' means and standard deviations into one population standard deviation
        /// around averageNew, which must be the case-weighted mean of both groups. count1 + count2
        /// must be positive, and AddData checks this before calling.
        /// </summary>
        static float GetUpdatedDisperssion(double disp1, double average1, int count1, double disp2, double average2, int count2, double averageNew)
        {
            // This computes Σnᵢ(sᵢ² + mᵢ²) − 2M·Σnᵢmᵢ + N·M², divided by N. Example: groups (n 1,
            // m 10, s 0) and (n 1, m 20, s 0) with M 15 give (500 − 900 + 450) / 2 = 25, so the
            // result is 5.
            return (float)Math.Sqrt(1.0 / (count1 + count2) * (Math.Pow(disp1, 2) * count1 + Math.Pow(average1, 2) * count1 + Math.Pow(disp2, 2) * count2 + Math.Pow(average2, 2) * count2 - 2 * averageNew * (count1 * average1 + count2 * average2) + (count1 + count2) * Math.Pow(averageNew, 2)));
        }

        /// <summary>
        /// Counts a hand into a date bucket when the hand was played within daysToKeep days of the
        /// current local time.
        /// </summary>
        private void IncrementPeriodicalStat(DateTime datePlayed, int daysToKeep, bool isCaseHit, bool isOppHit)
        {
            ushort dateHash = datePlayed.ToDateHash();
            TimeSpan span2 = DateTime.Now - datePlayed;
            // Hands older than the window are ignored entirely. TotalDays is fractional, so a hand
            // exactly daysToKeep days old still counts.
            if (span2.TotalDays > daysToKeep)
                return;

            // Looks for an existing bucket whose date range contains the hand's date hash.
            var periodStatData = GetPeriodStatById(dateHash);
            if (periodStatData != null)
            {
                periodStatData.Cases += (ushort) (isCaseHit ? 1 : 0);
                periodStatData.Opps += (ushort) (isOppHit ? 1 : 0);
            }
            else
            {
                // A new bucket starts at the hand's date and ends 2 days later when daysToKeep is
                // 7 or less, otherwise 5 days later. For example, with daysToKeep 30, a new bucket
                // covers its start date plus 5 days.
                GetStatDatasByPeriod().Add(new StatDataPeriodical
                {
                    Cases = (ushort) (isCaseHit ? 1 : 0),
                    Opps = (ushort) (isOppHit ? 1 : 0),
                    StartDate = dateHash,
                    EndDate = dateHash.IncrementDays((ushort) (daysToKeep <= 7 ? 2 : 5))
                });
                // Expired buckets are pruned only when a new bucket is created, so a list that
                // only gets existing-bucket updates is never trimmed here.
                ClearStatDatasByPeriod(daysToKeep);
            }
        }

        /// <summary>
        /// Removes every bucket whose EndDate lies more than daysToKeep days before now.
        /// </summary>
        private void ClearStatDatasByPeriod(int daysToKeep)
        {
            DateTime now = DateTime.Now;
            GetStatDatasByPeriod().RemoveAll(x => (now - x.EndDate.ToDateTime()).TotalDays > daysToKeep);
        }

        /// <summary>
        /// Returns the first bucket whose range contains the date, or null. Callers pass a ushort
        /// date hash, which widens to int.
        /// </summary>
        private StatDataPeriodical GetPeriodStatById(int datePlayedMask)
        {
            return GetStatDatasByPeriod().FirstOrDefault(x => datePlayedMask.IsInRange(x.StartDate, x.EndDate));
        }

        /// <summary>
        /// Each flag adds at most 1 to its counter.
        /// </summary>
        private void IncrementStat(bool isCaseHit, bool isOppHit)
        {
            Cases += isCaseHit ? 1 : 0;
            Opportunities += isOppHit ? 1 : 0;
        }

        private void IncrementVsHeroStat(bool isCase, bool isOpp)
        {
            VsHeroCases += (ushort) (isCase ? 1 : 0);
            VsHeroOpps += (ushort) (isOpp ? 1 : 0);
        }

        /// <summary>
        /// Only Cases and Opportunities are checked; nested data and the vs-hero counters are
        /// ignored.
        /// </summary>
        public bool IsEmpty()
        {
            return Cases == 0 && Opportunities == 0;
        }

        /// <summary>
        /// A missing diagram counts as empty, so this is true when both diagrams are null or report
        /// IsEmpty().
        /// </summary>
        public bool IsDiagramDataEmpty()
        {
            return (PreflopDiagramData == null || PreflopDiagramData.IsEmpty())
                && (PostflopDiagramData == null || PostflopDiagramData.IsEmpty());
        }

        public IEnumerable<int> GetUngroupedHands()
        {
            return new List<int>();
        }

        /// <summary>
        /// Creates and stores an empty preflop diagram on first access, so Update can add to it
        /// unconditionally.
        /// </summary>
        public PreflopDiagramDataMemoryLight GetPreflopDiagramData()
        {
            if (PreflopDiagramData == null)
            {
                PreflopDiagramData = new PreflopDiagramDataMemoryLight();
            }
            return PreflopDiagramData;
        }

        public PostflopDiagramDataMemoryLight GetPostflopDiagramData()
        {
            if (PostflopDiagramData == null)
            {
                PostflopDiagramData = new PostflopDiagramDataMemoryLight();
            }
            return PostflopDiagramData;
        }

        /// <summary>
        /// Returns a percentage, for example 3 cases out of 12 opportunities gives 25.0. It returns
        /// null rather than dividing by zero when there are no opportunities.
        /// </summary>
        public double? StatValueDouble()
        {
            return Opportunities > 0 ? (double)Cases / Opportunities * 100 : (double?)null;
        }

        /// <summary>
        /// StatValueHelper receives the numerator first and the denominator second.
        /// </summary>
        public StatValue StatValue
        {
            get { return StatValueHelper.GetStatValue(Cases, Opportunities); }
        }

        /// <summary>
        /// Won-hand and went-to-showdown rates use Cases as the denominator, not Opportunities.
        /// </summary>
        public StatValue WonHandStatValue
        {
            get { return StatValueHelper.GetStatValue(WonHandCases, Cases); }
        }

        public StatValue WentToSdStatValue
        {
            get { return StatValueHelper.GetStatValue(WentToSdCases, Cases); }
        }

        /// <summary>
        /// The won-at-showdown rate is measured only against the hands that went to showdown.
        /// </summary>
        public StatValue WonAtSdStatValue
        {
            get { return StatValueHelper.GetStatValue(WonHandAtSdCases, WentToSdCases); }
        }

        public StatValue VsHeroStatValue
        {
            get { return StatValueHelper.GetStatValue(VsHeroCases, VsHeroOpps); }
        }

        public  int AvailableHandsCount()
        {
            return 0;
        }

        /// <summary>
        /// Like the other Get… accessors, this creates and stores an empty list on first access, so
        /// it never returns null.
        /// </summary>
        public List<StatDataPeriodical> GetStatDatasByPeriod()
        {
            if (StatDatasByPreriod == null)
            {
                StatDatasByPreriod = new List<StatDataPeriodical>();
            }
            return StatDatasByPreriod;
        }

        public List<BoardGroupStatData> GetBoardStatDatas()
        {
            if (BoardStatDatas == null)
            {
                BoardStatDatas = new List<BoardGroupStatData>();
            }

            return BoardStatDatas;
        }

        public NextActionStatDataSet GetNextActionStatDatas()
        {
            if (NextActionsStatDatas == null)
            {
                NextActionsStatDatas = new NextActionStatDataSet();
            }

            return NextActionsStatDatas;
        }

        /// <summary>
        /// Totals every date bucket into a single summary value.
        /// </summary>
        public StatDatePreiodicalResult GetPeriodicalStatData()
        {
            StatDatePreiodicalResult result = new StatDatePreiodicalResult();

            // Returns the same all-zero result that the loop would leave behind on an empty list.
            if (StatDatasByPreriod == null)
                return new StatDatePreiodicalResult();

            foreach (StatDataPeriodical periodicalData in StatDatasByPreriod)
            {
                result.Cases += periodicalData.Cases;
                result.Opps += periodicalData.Opps;
                // Each bucket adds its width in whole days, so a bucket with EndDate five days
                // after StartDate adds 5.
                result.Days += (int)(DateExtensions.ToDateTime(periodicalData.EndDate) - DateExtensions.ToDateTime(periodicalData.StartDate)).TotalDays;
                // Keeps the smallest StartDate seen, with 0 treated as not yet set.
                if (result.LatestDateMask > periodicalData.StartDate || result.LatestDateMask == 0)
                {
                    result.LatestDateMask = periodicalData.StartDate;
                }
            }

            return result;
        }

        /// <summary>
        /// Summed totals across the buckets, plus the StartDate picked by the loop in
        /// GetPeriodicalStatData.
        /// </summary>
        public struct StatDatePreiodicalResult
        {
            public int Days;
            public int Cases;
            public int Opps;
            public ushort LatestDateMask;
        }

        /// <summary>
        /// Unlike GetBoardStatDatas, this never creates anything: it returns null when the list is
        /// null or no entry has the id.
        /// </summary>
        public BoardGroupStatData GetBoardGroupStatData(int boardGroupId)
        {
            return BoardStatDatas?.FirstOrDefault(x => x.BoardGroupId == boardGroupId);
        }

        /// <summary>
        /// Creates and stores an empty set on first use, so each sizing increment in Update has a
        /// target.
        /// </summary>
        public BetSizingDataSet GetOrCreateBetSizingDataSet()
        {
            if (BetSizingDataSet == null)
                BetSizingDataSet = new BetSizingDataSet();
            return BetSizingDataSet;
        }

        /// <summary>
        /// Builds a postflop diagram view limited to the filter's postflop groups. It returns null
        /// when there is no postflop data or the filter lists no groups.
        /// </summary>
        public PostflopDiagramDataProxy GetPostlopDiagramDataProxy(Filter filter, Func<PostflopCellHandData, bool> handFilter = null, bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            if (PostflopDiagramData != null && filter.GetPostflopGroupsIds().Count > 0)
            {
                PostflopDiagramDataProxy data = PostflopDiagramData.GetDataForGroups(filter.GetPostflopGroupsIds(), handFilter, toSort, excludeIfFacedRaiseOrBet);
                // The proxy keeps a reference back to this StatData.
                data.StatData = this;
                return data;
            }

            return null;
        }
        #endregion Other Methods
    }
}
