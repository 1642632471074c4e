using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player's action. Amount is what the history states: the total the player raises to for
    /// a raise, the chips put in for a bet or call, 0 for a check or fold. The other values
    /// describe the situation at the moment of the action and are set by Hand.Process.
    /// </summary>
    public class ActionInHand
    {
        public ActionTypes Type;
        public double Amount;
        public string Nickname;
        public Streets Street;

        /// <summary>
        /// The last action on the same street before this one that is not a fold; null for the
        /// first such action of the street.
        /// </summary>
        public ActionInHand PreviousNonFoldAction { get; internal set; }

        /// <summary>
        /// The player whose turn it is after this action, on this street or, once its betting is
        /// over, on the next; null when nobody is left to act.
        /// </summary>
        public PlayerInHand NextPlayerToAct { get; internal set; }

        /// <summary>
        /// Chips the player needed to call, at most the player's stack; 0 when nothing was bet.
        /// </summary>
        public double AmountToCall { get; internal set; }

        /// <summary>
        /// Chips the player had put into the pot in the hand before this action, blinds and antes
        /// included.
        /// </summary>
        public double InvestedBeforeAction { get; internal set; }

        /// <summary>
        /// The player's opponents who had not folded before this action.
        /// </summary>
        public List<string> VillainsLeftInHand { get; internal set; }

        /// <summary>
        /// Those of VillainsLeftInHand who had called, bet or raised preflop before this action.
        /// </summary>
        public List<string> VpipedVillainsLeftInHand { get; internal set; }

        /// <summary>
        /// The chips the player had behind before the action, in big blinds, in M and to the pot
        /// the street began with.
        /// </summary>
        public double StacksizeInBB { get; internal set; }

        public double StacksizeInM { get; internal set; }

        public double StacksizeToInitialPot { get; internal set; }

        /// <summary>
        /// The player faced a bet (or the blinds) and had chips beyond the call, and an opponent
        /// who was not all-in could still answer; in limit games the bets were not capped yet.
        /// </summary>
        public bool IsRaisePossible { get; internal set; }

        /// <summary>
        /// A raise was possible and the smallest one would not have left the player almost all-in.
        /// </summary>
        public bool IsRaiseNotAllinPossible { get; internal set; }

        /// <summary>
        /// The player faced a bet whose call leaves him almost all-in (IsCallAllinPossible) or
        /// does not (IsCallNotAllinPossible).
        /// </summary>
        public bool IsCallAllinPossible { get; internal set; }

        public bool IsCallNotAllinPossible { get; internal set; }

        /// <summary>
        /// After the bet, raise or call the player's chips left are at most a tenth of the pot,
        /// so the player is committed.
        /// </summary>
        public bool IsAlmostAllin { get; internal set; }

        /// <summary>
        /// The most chips the player could still put in on this street that an opponent still in
        /// the hand could match.
        /// </summary>
        public double EffStacksize { get; internal set; }

        /// <summary>
        /// All chips in the pot before the action, the current street's bets included.
        /// </summary>
        public double EffPotBeforeAction { get; internal set; }

        public double PotBeforeActionInBB { get; internal set; }

        public double EffStacksizeInBB { get; internal set; }

        /// <summary>
        /// The effective stack in units of M, the cost of one round of blinds and antes.
        /// </summary>
        public double EffStacksizeInM { get; internal set; }

        /// <summary>
        /// The effective stack divided by the previous non-fold action's amount; 0 without one.
        /// </summary>
        public double EffStacksizeToPrevAction { get; internal set; }

        /// <summary>
        /// The effective stack divided by the pot before the action and by the pot the street
        /// began with.
        /// </summary>
        public double EffStacksizeToPot { get; internal set; }

        public double EffStacksizeToInitialPot { get; internal set; }

        /// <summary>
        /// The effective stack against VpipedVillainsLeftInHand only; 0 when there are none.
        /// </summary>
        public double EffStacksizeAmongVpipedInBB { get; internal set; }

        public double EffStacksizeAmongVpipedInM { get; internal set; }

        /// <summary>
        /// The bet or raise amount, limited to what an opponent could match, divided by the pot
        /// before the action.
        /// </summary>
        public double AmountToPot { get; internal set; }

        /// <summary>
        /// AmountEff divided by the pot the street began with.
        /// </summary>
        public double AmountToInitialPot { get; internal set; }

        /// <summary>
        /// The chips the action puts in, as AmountEff counts them, divided by the effective stack:
        /// 1 for all-in.
        /// </summary>
        public double BetSizeToEffStack { get; internal set; }

        /// <summary>
        /// A bet or raise cut to what the opponents can still cover; other actions' amount.
        /// </summary>
        public double AmountEff { get; internal set; }

        public double AmountEffInBB { get; internal set; }

        public double AmountEffInM { get; internal set; }

        /// <summary>
        /// Amount divided by the previous non-fold action's amount, e.g. 3 for a raise to three
        /// times a bet; 0 without one.
        /// </summary>
        public double AmountToPrevAction { get; internal set; }

        /// <summary>
        /// The amounts the player could bet, when nothing was bet on the street yet; an empty range
        /// otherwise.
        /// </summary>
        public Range PossibleBetAmountRange { get; internal set; }

        /// <summary>
        /// The totals the player could raise to, when a raise was possible; an empty range
        /// otherwise.
        /// </summary>
        public Range PossibleRaiseAmountRange { get; internal set; }
    }
}
