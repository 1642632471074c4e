using Common;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// How a hand history is drawn: colours of the background, pot, info, group, suits and of the
    /// players by position, font and card sizes, how amounts are written and where actions, the
    /// pot and the group are placed.
    /// </summary>
    [ProtoContract]
    [Config]
    public class ConfigHandView : SingleFileObject<ConfigHandView>
    {
        [ProtoMember(1)]
        public string BackgroundColor = "#FF2C2C2C";

        [ProtoMember(2)]
        public string PotColor = "#FFFFFFFF";

        [ProtoMember(3)]
        public string InfoColor = "#FFBDBDBD";

        [ProtoMember(4)]
        public string GroupColor = "#FF8BC34A";

        [ProtoMember(5)]
        public string HeartsColor = "#FFE53935";

        [ProtoMember(6)]
        public string SpadesColor = "#FFE0E0E0";

        [ProtoMember(7)]
        public string DiamondsColor = "#FF1E88E5";

        [ProtoMember(8)]
        public string ClubsColor = "#FF43A047";

        [ProtoMember(9)]
        public string UtgColor = "#FFEF9A9A";

        [ProtoMember(10)]
        public string Utg1Color = "#FFF48FB1";

        [ProtoMember(11)]
        public string Utg2Color = "#FFCE93D8";

        [ProtoMember(12)]
        public string MpColor = "#FFB39DDB";

        [ProtoMember(13)]
        public string Mp1Color = "#FF9FA8DA";

        [ProtoMember(14)]
        public string Mp2Color = "#FF90CAF9";

        [ProtoMember(15)]
        public string COColor = "#FF80DEEA";

        [ProtoMember(16)]
        public string BtnColor = "#FFA5D6A7";

        [ProtoMember(17)]
        public string SBColor = "#FFFFE082";

        [ProtoMember(18)]
        public string BBColor = "#FFFFAB91";

        [ProtoMember(19)]
        public string StraddleColor = "#FFBCAAA4";

        [ProtoMember(20, IsRequired = true)]
        public double ActionFontSize = 12;

        [ProtoMember(21, IsRequired = true)]
        public double HerosActionFontSize = 12;

        [ProtoMember(22, IsRequired = true)]
        public double PotFontSize = 12;

        [ProtoMember(23, IsRequired = true)]
        public double GroupFontSize = 11;

        [ProtoMember(24, IsRequired = true)]
        public double InfoFontSize = 11;

        [ProtoMember(25, IsRequired = true)]
        public double CardsWidth = 22;

        [ProtoMember(26, IsRequired = true)]
        public double StacksizeFontSize = 11;

        /// <summary>
        /// AmountInBB, AmountInDollars (in chips) and ToNotShowAmount pick how bet amounts are
        /// written; the settings page sets one of them.
        /// </summary>
        [ProtoMember(27, IsRequired = true)]
        public bool AmountInBB = true;

        [ProtoMember(28)]
        public bool AmountInDollars;

        [ProtoMember(29)]
        public bool ToNotShowAmount;

        /// <summary>
        /// IsAllActionInOneRow, IsOneActionRoundInOneRow and IsEveryActionInOneRow pick how
        /// actions are laid out in rows; the settings page sets one of them.
        /// </summary>
        [ProtoMember(30)]
        public bool IsAllActionInOneRow;

        [ProtoMember(31, IsRequired = true)]
        public bool IsOneActionRoundInOneRow = true;

        [ProtoMember(32)]
        public bool IsEveryActionInOneRow;

        /// <summary>
        /// With neither IsPotAboveBoardCards nor IsPotUnderBoardCards the pot is right of the
        /// board cards.
        /// </summary>
        [ProtoMember(33)]
        public bool IsPotAboveBoardCards;

        [ProtoMember(34)]
        public bool IsPotUnderBoardCards;

        [ProtoMember(35)]
        public bool IsPotInScopes;

        /// <summary>
        /// With neither IsGroupAboveBoardCards nor IsGroupUnderBoardCards the group is left of
        /// the cards.
        /// </summary>
        [ProtoMember(36)]
        public bool IsGroupAboveBoardCards;

        [ProtoMember(37)]
        public bool IsGroupUnderBoardCards;

        [ProtoMember(38, IsRequired = true)]
        public bool ShowAnte = true;

        [ProtoMember(39)]
        public bool ShowBlindsLevelBeforeCards;

        [ProtoMember(40, IsRequired = true)]
        public bool IsHerosActionBold = true;

        [ProtoMember(41)]
        public string CardsAbbreviationForeground = "#FF9E9E9E";

        [ProtoMember(42)]
        public bool AutoReplay;

        [ProtoMember(43, IsRequired = true)]
        public bool ShowEffStacksize = true;

        public bool IsGroupToTheLeftOfCards => !IsGroupAboveBoardCards && !IsGroupUnderBoardCards;

        /// <summary>
        /// Gap left of each card, growing with the card width.
        /// </summary>
        public double CardLeftMargin => CardsWidth * 0.1;

        /// <summary>
        /// Colour of an action by the acting player's position; a player without a position gets
        /// the info colour.
        /// </summary>
        public string GetActionForeground(Positions position)
        {
            switch (position)
            {
                case Positions.UTG:
                    return UtgColor;
                case Positions.UTG1:
                    return Utg1Color;
                case Positions.UTG2:
                    return Utg2Color;
                case Positions.MP:
                    return MpColor;
                case Positions.MP1:
                    return Mp1Color;
                case Positions.MP2:
                    return Mp2Color;
                case Positions.CO:
                    return COColor;
                case Positions.BTN:
                    return BtnColor;
                case Positions.SB:
                    return SBColor;
                case Positions.BB:
                    return BBColor;
                case Positions.Straddle:
                    return StraddleColor;
                default:
                    return InfoColor;
            }
        }

        static ConfigHandView _instance;

        public static ConfigHandView I => _instance ?? (_instance = new ConfigHandView().Load());
    }
}
