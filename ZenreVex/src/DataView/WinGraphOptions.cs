using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Which lines a win graph draws and the unit its amounts are shown in.
    /// </summary>
    [ProtoContract]
    public class WinGraphOptions
    {
        [ProtoMember(1)] public bool ShowAmountWon = true;
        [ProtoMember(2)] public bool ShowAllinEv = true;
        [ProtoMember(3)] public bool ShowAmountWonAtSd = true;
        [ProtoMember(4)] public bool ShowAmountWonWithoutSd = true;
        [ProtoMember(5)] public AmountUnits AmountUnits = AmountUnits.BigBlind;

        public bool IsAnyGraphShown()
        {
            return ShowAmountWon || ShowAllinEv || ShowAmountWonAtSd || ShowAmountWonWithoutSd;
        }
    }
}
