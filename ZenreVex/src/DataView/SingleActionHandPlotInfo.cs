/*
 * A protobuf-serialized record of one player's action for a hand plot, copied from an ActionInHand
 * together with its effective amounts.
 */
using ProtoBuf;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class SingleActionHandPlotInfo : IActionHandPlotInfo
    {
        [ProtoMember(1)]
        public string Nickname;

        [ProtoMember(2)]
        public ActionTypes Type;

        [ProtoMember(3)]
        public double Amount;

        [ProtoMember(4)]
        public double AmountInBb;

        /// <summary>
        /// Both amounts come from the action's effective values: AmountEff as it stands and
        /// AmountEffInBB in big blinds.
        /// </summary>
        public static SingleActionHandPlotInfo FromActionInHand(ActionInHand action)
        {
            return new SingleActionHandPlotInfo
            {
                Nickname = action.Nickname,
                Type = action.Type,
                Amount = action.AmountEff,
                AmountInBb = action.AmountEffInBB,
            };
        }
    }
}
