using System;
using System.Linq;
using ProtoBuf;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A stat's counts split by the bet-sizing options of its filter, one entry per option id.
    /// </summary>
    [ProtoContract]
    public class BetSizingDataSet
    {
        [ProtoMember(1)] public BetSizingStatData[] Datas = new BetSizingStatData[0];

        /// <summary>
        /// Counts one check of the sizing option with the given id. A hit with a known action type
        /// also adds the action's profit and the player's next action: the action taken as a case,
        /// the alternatives as opportunities (raise only when a raise was possible).
        /// </summary>
        public BetSizingDataSet Increment(int id, bool isCase, bool isOpp, ActionTypes hitedActionType, ActionInHand nextHerosAction, double actionProfit)
        {
            BetSizingStatData data = GetOrCreate(id);
            data.Cases += isCase ? 1 : 0;
            data.Opps += isOpp ? 1 : 0;

            if (!isCase || hitedActionType == ActionTypes.Undefined)
                return this;

            data.ActionProfit += actionProfit;
            if (nextHerosAction != null)
            {
                NextHerosActionsStatData nextActions = data.GetNextHerosActions();
                nextActions.Increment(nextHerosAction.Type, true, true);
                foreach (ActionTypes analogType in nextHerosAction.Type.GetAnalogActionTypes())
                {
                    if (analogType == ActionTypes.Raise && !nextHerosAction.IsRaisePossible)
                        continue;
                    nextActions.Increment(analogType, false, true);
                }
            }
            return this;
        }

        /// <summary>
        /// The counts of the sizing option with the given id; no cases out of no opportunities when
        /// it has none.
        /// </summary>
        public StatValue GetStatValue(int id)
        {
            BetSizingStatData data = Datas.FirstOrDefault(x => x.Id == id);
            return data == null ? new StatValue(0, 0) : new StatValue(data.Cases, data.Opps);
        }

        /// <summary>
        /// What the player did next after a hit of the sizing option; null when nothing was
        /// counted.
        /// </summary>
        public NextHerosActionsStatData GetNexHerosAction(int id)
        {
            return Datas.FirstOrDefault(x => x.Id == id)?.NextHerosActions;
        }

        private BetSizingStatData GetOrCreate(int id)
        {
            BetSizingStatData data = Datas.FirstOrDefault(x => x.Id == id);
            if (data != null)
                return data;

            data = new BetSizingStatData { Id = id };
            Array.Resize(ref Datas, Datas.Length + 1);
            Datas[Datas.Length - 1] = data;
            return data;
        }

        /// <summary>
        /// Adds the other set's entries to the entries with the same id; ids missing here are
        /// added as copies.
        /// </summary>
        public BetSizingDataSet AddData(BetSizingDataSet other)
        {
            foreach (BetSizingStatData otherData in other.Datas)
                GetOrCreate(otherData.Id).AddData(otherData);
            return this;
        }

        public BetSizingDataSet Clone()
        {
            return new BetSizingDataSet().AddData(this);
        }
    }
}
