using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// What the player and the villains did next after the action a filter matched, counted
    /// separately.
    /// </summary>
    [ProtoContract]
    public class NextActionStatDataSet
    {
        [ProtoMember(1)] public NextHerosActionsStatData NextHerosActions = new NextHerosActionsStatData();
        [ProtoMember(2)] public NextHerosActionsStatData NextVillainsActions = new NextHerosActionsStatData();

        public NextActionStatDataSet Increment(bool isHero, ActionTypes actionType, bool isCase, bool isOpp)
        {
            (isHero ? NextHerosActions : NextVillainsActions).Increment(actionType, isCase, isOpp);
            return this;
        }

        /// <summary>
        /// A villain had the choice of checking or betting next, as the big blind has after a
        /// limp: only he can check preflop.
        /// </summary>
        public bool HasVillBetCheckOpps => NextVillainsActions.CheckOpps > 0 || NextVillainsActions.BetOpps > 0;

        /// <summary>
        /// After a limp the big blind checks or raises: the times he did either.
        /// </summary>
        public int NextVillOnBBAgainstLimpOpps => NextVillainsActions.CheckCases + NextVillainsActions.RaiseCases;

        public StatValue NextVillOnBBRaiseAgainstLimp => new StatValue(NextVillainsActions.RaiseCases, NextVillOnBBAgainstLimpOpps);

        public StatValue NextVillOnBBCheckAgainstLimp => new StatValue(NextVillainsActions.CheckCases, NextVillOnBBAgainstLimpOpps);

        public NextActionStatDataSet AddData(NextActionStatDataSet other)
        {
            NextHerosActions.AddData(other.NextHerosActions);
            NextVillainsActions.AddData(other.NextVillainsActions);
            return this;
        }

        public NextActionStatDataSet Clone()
        {
            return new NextActionStatDataSet().AddData(this);
        }
    }
}
