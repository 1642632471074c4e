using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Everything StatData.Update needs about one player in one hand checked against one filter.
    /// </summary>
    public class CheckFilterData
    {
        public HitCaseOpp HitCaseOpp;
        public Filter Filter;
        public int FilterShortId;
        public bool IsPreflopFilter;

        public Hand Hand;
        public PlayerInHand PlayerInHand;

        /// <summary>
        /// The player's action the filter matched; null when none did.
        /// </summary>
        public ActionInHand HitedAction;
        /// <summary>
        /// The player's next action after HitedAction; null when the player did not act again.
        /// </summary>
        public ActionInHand NextHerosAction;
        /// <summary>
        /// The first villain action after HitedAction; null when no villain acted.
        /// </summary>
        public ActionInHand NextVillainsAction;
        /// <summary>
        /// Type of the player's last action set in the filter, when it sets one for every row.
        /// </summary>
        public ActionTypes? LastHerosActionTypeInFilter;

        public double AmountWon;
        /// <summary>
        /// What the player won or lost from HitedAction on.
        /// </summary>
        public double ActionProfit;
        /// <summary>
        /// The filter describes the villain's actions against the hero.
        /// </summary>
        public bool IsVsHero;

        public List<BetSizingCheckData> BetSizingData = new List<BetSizingCheckData>();
        /// <summary>
        /// Ids of the postflop diagram groups the player's hand fell into; null when not grouped.
        /// </summary>
        public List<int> HitedGroups;
        /// <summary>
        /// Short ids of the board groups the board fell into; null when not grouped.
        /// </summary>
        public List<ushort> HitedBoardGroups;

        /// <summary>
        /// Days of periodical counts to keep; 0 keeps none.
        /// </summary>
        public int DaysToKeepExtraStat;

        public ActionTypes HitedActionType
        {
            get { return HitedAction?.Type ?? ActionTypes.Undefined; }
        }

        public ActionTypes? NextHerosActionType
        {
            get { return NextHerosAction?.Type; }
        }

        public ActionTypes? NextVillainsActionType
        {
            get { return NextVillainsAction?.Type; }
        }
    }
}
