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
