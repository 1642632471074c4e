using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// How often a player folded, called, raised, bet or checked at the next decision, each as
    /// cases out of opportunities. The action taken gets a case and an opportunity; the actions the
    /// player could have taken instead get only an opportunity.
    /// </summary>
    [ProtoContract]
    public class NextHerosActionsStatData
    {
        [ProtoMember(1)] public int FoldCases;
        [ProtoMember(2)] public int FoldOpps;
        [ProtoMember(3)] public int CallCases;
        [ProtoMember(4)] public int CallOpps;
        [ProtoMember(5)] public int RaiseCases;
        [ProtoMember(6)] public int RaiseOpps;
        [ProtoMember(7)] public int BetCases;
        [ProtoMember(8)] public int BetOpps;
        [ProtoMember(9)] public int CheckCases;
        [ProtoMember(10)] public int CheckOpps;

        /// <summary>
        /// CallBBV1 counts as a call; action types other than fold, call, raise, bet and check are
        /// not counted.
        /// </summary>
        public NextHerosActionsStatData Increment(ActionTypes actionType, bool isCase, bool isOpp)
        {
            int caseInc = isCase ? 1 : 0;
            int oppInc = isOpp ? 1 : 0;
            switch (actionType)
            {
                case ActionTypes.Fold:
                    FoldCases += caseInc;
                    FoldOpps += oppInc;
                    break;
                case ActionTypes.Call:
                case ActionTypes.CallBBV1:
                    CallCases += caseInc;
                    CallOpps += oppInc;
                    break;
                case ActionTypes.Raise:
                    RaiseCases += caseInc;
                    RaiseOpps += oppInc;
                    break;
                case ActionTypes.Bet:
                    BetCases += caseInc;
                    BetOpps += oppInc;
                    break;
                case ActionTypes.Check:
                    CheckCases += caseInc;
                    CheckOpps += oppInc;
                    break;
            }
            return this;
        }

        public NextHerosActionsStatData AddData(NextHerosActionsStatData other)
        {
            FoldCases += other.FoldCases;
            FoldOpps += other.FoldOpps;
            CallCases += other.CallCases;
            CallOpps += other.CallOpps;
            RaiseCases += other.RaiseCases;
            RaiseOpps += other.RaiseOpps;
            BetCases += other.BetCases;
            BetOpps += other.BetOpps;
            CheckCases += other.CheckCases;
            CheckOpps += other.CheckOpps;
            return this;
        }

        public StatValue HeroFoldsValue => new StatValue(FoldCases, FoldOpps);

        public StatValue HeroCallsValue => new StatValue(CallCases, CallOpps);

        public StatValue HeroRaisesValue => new StatValue(RaiseCases, RaiseOpps);

        public StatValue HeroBetsValue => new StatValue(BetCases, BetOpps);

        public StatValue HeroChecksValue => new StatValue(CheckCases, CheckOpps);

        public bool HasOpps => FoldOpps + CallOpps + RaiseOpps + BetOpps + CheckOpps > 0;

        public NextHerosActionsStatData Clone()
        {
            return new NextHerosActionsStatData().AddData(this);
        }
    }
}
