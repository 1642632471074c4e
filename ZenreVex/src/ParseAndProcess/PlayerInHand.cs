using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A seated player of a hand. Seats are numbered from 1. The values with internal setters are
    /// results of Hand.Process.
    /// </summary>
    public class PlayerInHand
    {
        /// <summary>
        /// The hand the player sits in; null while the player is not part of one yet.
        /// </summary>
        public Hand Hand;

        public int SeatNmb;
        public string Nickname;
        public double InitialStacksize;
        public bool IsDealer;
        public bool IsHero;

        /// <summary>
        /// Posted the small blind in turn.
        /// </summary>
        public bool PostedSmallBlindFirst;

        /// <summary>
        /// Posted the big blind in turn.
        /// </summary>
        public bool PostedBigBlindFirst;

        /// <summary>
        /// Posted a dead small blind out of turn, e.g. when coming back to the table.
        /// </summary>
        public bool PostedSmallBlindOutOfQueue;

        /// <summary>
        /// Posted a live big blind out of turn.
        /// </summary>
        public bool PostedBigBlindOutOfQueue;

        public bool PostedStraddle;

        /// <summary>
        /// Seated but not playing: set from the table for a hand read while it is played, and by
        /// Hand.Process for the players a finished hand did not deal in.
        /// </summary>
        public bool IsSittingOut;

        /// <summary>
        /// Set by Hand.Process from the seats, the big blind and the button.
        /// </summary>
        public Positions Position;

        /// <summary>
        /// Null when the cards are unknown.
        /// </summary>
        public PocketCards PocketCards;

        /// <summary>
        /// The player's results in a tournament hand; left empty in a cash hand.
        /// </summary>
        public PlayerInHandTournamentInfo TournamentInfo = new PlayerInHandTournamentInfo();

        public PlayerInHand(Hand hand)
        {
            Hand = hand;
        }

        public bool IsCardsKnown => PocketCards != null;

        /// <summary>
        /// The player folded in the hand so far.
        /// </summary>
        public bool IsFolded => Hand.StreetDatas.Any(x => x.Actions.Any(a => a.Nickname == Nickname && a.Type == ActionTypes.Fold));

        /// <summary>
        /// The pocket cards; null when unknown.
        /// </summary>
        public List<Card> ListCards => PocketCards?.ListCards;

        /// <summary>
        /// Called, bet or raised preflop, as the light parse counts VPIP.
        /// </summary>
        public bool DidVpip => Hand.StreetDatas.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.Actions)
            .Any(x => x.Nickname == Nickname && (x.Type == ActionTypes.Call || x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise));

        /// <summary>
        /// A regular according to the IRegHelper given to Hand.Process.
        /// </summary>
        public bool IsReg { get; internal set; }

        /// <summary>
        /// Net result of the hand: what the player took from the pot after rake, minus what the
        /// player put in that was called.
        /// </summary>
        public double AmountWonInHand { get; internal set; }

        /// <summary>
        /// The part of the hand's rake taken from this player's winnings.
        /// </summary>
        public double RakePaid { get; internal set; }

        /// <summary>
        /// Expected net result at the moment all chips went in, minus AmountWonInHand; 0 unless
        /// the hand was decided by dealing out the board with every remaining player's cards known.
        /// </summary>
        public double AllInEvDiff { get; internal set; }

        /// <summary>
        /// The hero's result shared among the other players in proportion to their wins when he
        /// lost, or to their losses when he won; 0 for the hero and without one.
        /// </summary>
        public double AmountWonFromHero { get; internal set; }

        public bool WentToSd { get; internal set; }

        /// <summary>
        /// Took chips from a pot (returned uncalled bets don't count).
        /// </summary>
        public bool IsWinner { get; internal set; }

        public PreflopActionRows PreflopActionRow { get; internal set; }

        public PostflopActionRows FlopActionRow { get; internal set; }

        public PostflopActionRows TurnActionRow { get; internal set; }

        public PostflopActionRows RiverActionRow { get; internal set; }

        /// <summary>
        /// What the player faced before the first preflop decision.
        /// </summary>
        public PreflopActionFacing PreflopActionFacing { get; internal set; }

        /// <summary>
        /// Street of the player's last action; preflop when the player never acted.
        /// </summary>
        public Streets LastActionStreet { get; internal set; }

        /// <summary>
        /// Street where the player first was (almost) all-in; null when never.
        /// </summary>
        public Streets? AlmostAllinStreet { get; internal set; }

        /// <summary>
        /// Saw the flop and acted last on it.
        /// </summary>
        public bool IsInPositionFlop { get; internal set; }

        /// <summary>
        /// Saw the flop and did not act last on it.
        /// </summary>
        public bool IsOutOfPositionFlop { get; internal set; }

        public double InitialStacksizeInBB { get; internal set; }

        /// <summary>
        /// The starting stack in units of M, the cost of one round of blinds and antes.
        /// </summary>
        public double InitialStacksizeInM { get; internal set; }

        /// <summary>
        /// The starting stack up to the biggest starting stack of the other dealt players.
        /// </summary>
        public double EffInitialStacksizeInBB { get; internal set; }

        public double EffInitialStacksizeInM { get; internal set; }

        /// <summary>
        /// The starting stack up to the biggest starting stack of the players acting after him
        /// preflop; 0 when nobody does.
        /// </summary>
        public double EffStackAmongNextPlayersInBB { get; internal set; }

        public double EffStackAmongNextPlayersInM { get; internal set; }

        /// <summary>
        /// Dealt in and the first to act preflop.
        /// </summary>
        public bool IsFirstToActInHand { get; internal set; }

        /// <summary>
        /// The chips left after the actions so far, in big blinds.
        /// </summary>
        public double StacksizeInBBDynamic { get; internal set; }

        /// <summary>
        /// The chips left up to the most any opponent still in has left, in big blinds; null once
        /// the player folded or nobody else is in.
        /// </summary>
        public double? EffStacksizeInBBDynamic { get; internal set; }

        /// <summary>
        /// The chips left up to what the hero has left, in big blinds; null without a hero playing.
        /// </summary>
        public double? EffStacksizeVsHeroInBBDynamic { get; internal set; }

        /// <summary>
        /// Where the player will sit in the next hand once the blinds have moved; None when he is
        /// not expected to play it.
        /// </summary>
        public Positions EstimatedPositionInNextHand { get; internal set; }

        /// <summary>
        /// The stack after this hand's result.
        /// </summary>
        public double EstimatedInitialStackInNextHand { get; internal set; }

        /// <summary>
        /// The estimated next stack up to the biggest estimated next stack of the others playing
        /// the next hand.
        /// </summary>
        public double EstimatedEffInitialStackInNextHand { get; internal set; }
    }
}
