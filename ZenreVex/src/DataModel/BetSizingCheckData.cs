using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// How one bet-sizing option of a filter matched a player's action: Case when the action had
    /// that sizing, Opp when the sizing was possible. Id is the option's id in the stat data.
    /// </summary>
    public class BetSizingCheckData
    {
        public int Id;
        public BetSizingOption BetSizingOption;
        public bool Case;
        public bool Opp;
    }
}
