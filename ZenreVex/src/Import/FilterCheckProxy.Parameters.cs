/*
 * Checks the action parameters that ParameterHits in FilterCheckProxy.cs hands on through its
 * default branch, and ActionHits reads the result, turning flags set to 0 into their opposite.
 * ParameterHitsInHand first derives values from the action's street: its index, the actions before
 * and after it, the call amount as a range, the previous non-fold amount and the limp state. It
 * then switches on the parameter, and unknown parameters throw NotSupportedException. The range
 * parameters go through PossibleAmountsReach, which scales a range of possible amounts by a
 * divisor and tests it against a one-sided bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	public partial class FilterCheckProxy
	{
		/// <summary>
		/// The action parameters ParameterHits leaves to this file, checked on the action, its actor
		/// and the hand. Positions are the order of acting after the flop.
		/// </summary>
		private static bool ParameterHitsInHand(ActionParameters parameter, double value, ActionInHand action, Hand hand, PlayerInHand actor)
		{
			// The action's own street supplies the list that the index and the before and after
			// sequences are taken from; neither sequence includes the action itself.
			var streetData = hand.GetStreetData(action.Street);
			int index = streetData.Actions.IndexOf(action);
			// Take and Skip are lazy, so each case below enumerates them again. For actions [A, B,
			// C] with the action at B, the index is 1, before is [A] and after is [C].
			var before = streetData.Actions.Take(index);
			var after = streetData.Actions.Skip(index + 1);
			// There is a single-point range when there is something to call, so 2 to call gives
			// [2, 2]; otherwise a default Range is used.
			var callAmounts = action.AmountToCall > 0 ? new Range(action.AmountToCall, action.AmountToCall) : new Range();
			// With no previous non-fold action this is 0, and PossibleAmountsReach then returns
			// false, so no "to previous action" range hits.
			double previousAmount = action.PreviousNonFoldAction?.Amount ?? 0;
			// All over an empty list is true, so with no villains listed both the in-position and
			// out-of-position checks hold.
			bool InPositionToAll(List<string> villains) => villains.All(x => actor.Position.IsInPosition(hand.FindPlayer(x).Position, hand.ActivePlayersCount, hand.HasStraddle));
			bool OutOfPositionToAll(List<string> villains) => villains.All(x => hand.FindPlayer(x).Position.IsInPosition(actor.Position, hand.ActivePlayersCount, hand.HasStraddle));
			// Preflop, before anybody raised, with the blind or a straddle to call.
			bool hadLimpOpp = action.Street == Streets.Preflop && action.AmountToCall > 0 && before.All(x => x.Type != ActionTypes.Raise && x.Type != ActionTypes.Bet);
			// CallBBV1 counts as a call here, as it does in ActionHits.
			bool isLimp = hadLimpOpp && (action.Type == ActionTypes.Call || action.Type == ActionTypes.CallBBV1);

			switch (parameter)
			{
				case ActionParameters.IsFirstActionOnStreet:
					return index == 0;
				case ActionParameters.IsLastActionOnStreet:
					return !after.Any();
				case ActionParameters.IsLastActionInRound:
					// The players' n-th actions on a street make its n-th round.
					int round = before.Count(x => x.Nickname == action.Nickname);
					// A later action x lies in the same round when its actor's earlier count
					// equals round. In A, B, A, B, the first B has round 0, and the later A and B
					// each have one earlier action, so the first B is last in its round; the first
					// A is not, because the first B also has count 0.
					return after.All(x => streetData.Actions.TakeWhile(a => a != x).Count(a => a.Nickname == x.Nickname) != round);
				case ActionParameters.IsFirstHeroActionOnStreet:
					// Hero's first action on the street is one with no earlier action under the
					// same nickname.
					return actor.IsHero && before.All(x => x.Nickname != action.Nickname);
				case ActionParameters.IsLastHeroActionOnStreet:
					return actor.IsHero && after.All(x => x.Nickname != action.Nickname);
				case ActionParameters.IsFirstNonFoldActionOnStreet:
					return action.PreviousNonFoldAction == null;
				case ActionParameters.IsLastNonFoldActionOnStreet:
					// This also holds for the street's last action, since after is then empty.
					return after.All(x => x.Type == ActionTypes.Fold);
				case ActionParameters.IsFirstPlayersActionOnStreet:
					return before.All(x => x.Nickname != action.Nickname);
				case ActionParameters.IsLastPlayersActionOnStreet:
					return after.All(x => x.Nickname != action.Nickname);
				case ActionParameters.IsInPositionToEveryone:
					return InPositionToAll(action.VillainsLeftInHand);
				case ActionParameters.IsOutOfPositionToEveryone:
					return OutOfPositionToAll(action.VillainsLeftInHand);
				case ActionParameters.IsInPositionPostflopToAllVpiped:
					return InPositionToAll(action.VpipedVillainsLeftInHand);
				case ActionParameters.IsOutOfPositionPostflopToAllVpiped:
					return OutOfPositionToAll(action.VpipedVillainsLeftInHand);
				case ActionParameters.IsHeroByNickname:
					return actor.IsHero;
				case ActionParameters.IsNotHeroByNickname:
					return !actor.IsHero;
				case ActionParameters.IsHeroLeftInHand:
					// Hero is left when he is the actor or is among the villains still in the
					// hand.
					return hand.Players.Any(x => x.IsHero && (x == actor || action.VillainsLeftInHand.Contains(x.Nickname)));
				case ActionParameters.IsReg:
					return actor.IsReg;
				case ActionParameters.IsFish:
					return !actor.IsReg;
				case ActionParameters.IsFishOrAtLeast2RegsLeft:
					// A reg actor passes only when another reg is among the villains left, which
					// makes two regs.
					return !actor.IsReg || action.VillainsLeftInHand.Any(x => hand.FindPlayer(x).IsReg);
				case ActionParameters.IsRaiseNotAllinPossible:
					return action.IsRaiseNotAllinPossible;
				case ActionParameters.IsCallAllinPossible:
					return action.IsCallAllinPossible;
				case ActionParameters.IsCallNotAllinPossible:
					return action.IsCallNotAllinPossible;
				case ActionParameters.IsFirstRaiseOnStreet:
					// Only earlier raises count, so a raise after a bet on the street is still the
					// first raise.
					return action.Type == ActionTypes.Raise && before.All(x => x.Type != ActionTypes.Raise);
				case ActionParameters.IsFirstRaiseOnStreetPossible:
					return action.IsRaisePossible && before.All(x => x.Type != ActionTypes.Raise);
				case ActionParameters.PostedStraddle:
					return actor.PostedStraddle;
				case ActionParameters.NotPostedStraddle:
					return !actor.PostedStraddle;
				case ActionParameters.IsLimp:
					return isLimp;
				case ActionParameters.IsNotLimp:
					return !isLimp;
				case ActionParameters.HadLimpOpp:
					return hadLimpOpp;

				// Each Left case is an inclusive lower bound and each Right case an inclusive
				// upper bound on the same value.
				case ActionParameters.AmountToInitialPotLeft:
					return action.AmountToInitialPot >= value;
				case ActionParameters.AmountToInitialPotRight:
					return action.AmountToInitialPot <= value;
				case ActionParameters.PotBeforeActionLeft:
					return action.PotBeforeActionInBB >= value;
				case ActionParameters.PotBeforeActionRight:
					return action.PotBeforeActionInBB <= value;
				case ActionParameters.BetSizeToEffStackLeft:
					return action.BetSizeToEffStack >= value;
				case ActionParameters.BetSizeToEffStackRight:
					return action.BetSizeToEffStack <= value;

				// The mass clone dialog keeps a stack in M under Stacksize..., and the one among the
				// players who put money in under Stacksize(BB)AmongVpiped....
				case ActionParameters.StacksizeLeft:
				case ActionParameters.StacksizeInMLeft:
					return action.StacksizeInM >= value;
				case ActionParameters.StacksizeRight:
				case ActionParameters.StacksizeInMRight:
					return action.StacksizeInM <= value;
				case ActionParameters.StacksizeInBBLeft:
					return action.StacksizeInBB >= value;
				case ActionParameters.StacksizeInBBRight:
					return action.StacksizeInBB <= value;
				case ActionParameters.StacksizeToInitPotLeft:
					return action.StacksizeToInitialPot >= value;
				case ActionParameters.StacksizeToInitPotRight:
					return action.StacksizeToInitialPot <= value;
				// Both names of each pair read the same effective stack among the players who put
				// money in.
				case ActionParameters.StacksizeAmongVpipedLeft:
				case ActionParameters.EffStacksizeAmongVpipedInMLeft:
					return action.EffStacksizeAmongVpipedInM >= value;
				case ActionParameters.StacksizeAmongVpipedRight:
				case ActionParameters.EffStacksizeAmongVpipedInMRight:
					return action.EffStacksizeAmongVpipedInM <= value;
				case ActionParameters.StacksizeBBAmongVpipedLeft:
				case ActionParameters.EffStacksizeAmongVpipedInBBLeft:
					return action.EffStacksizeAmongVpipedInBB >= value;
				case ActionParameters.StacksizeBBAmongVpipedRight:
				case ActionParameters.EffStacksizeAmongVpipedInBBRight:
					return action.EffStacksizeAmongVpipedInBB <= value;
				case ActionParameters.EffStacksizeToInitPotLeft:
					return action.EffStacksizeToInitialPot >= value;
				case ActionParameters.EffStacksizeToInitPotRight:
					return action.EffStacksizeToInitialPot <= value;
				case ActionParameters.EffStacksizeToPotLeft:
					return action.EffStacksizeToPot >= value;
				case ActionParameters.EffStacksizeToPotRight:
					return action.EffStacksizeToPot <= value;

				// For example, 3 to call with a big blind of 1 gives [3, 3]; against a Left value
				// of 2 the bound is [2, +∞), which it meets, so this hits.
				case ActionParameters.PossibleCallRangeInBBLeft:
					return PossibleAmountsReach(callAmounts, hand.BBAmount, value, true);
				case ActionParameters.PossibleCallRangeInBBRight:
					return PossibleAmountsReach(callAmounts, hand.BBAmount, value, false);
				case ActionParameters.PossibleRaiseRangeInBBLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, hand.BBAmount, value, true);
				case ActionParameters.PossibleRaiseRangeInBBRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, hand.BBAmount, value, false);
				case ActionParameters.PossibleBetAmountInBBLeft:
					return PossibleAmountsReach(action.PossibleBetAmountRange, hand.BBAmount, value, true);
				// The same amounts are measured in M by dividing by the hand's M instead of the
				// big blind.
				case ActionParameters.PossibleCallRangeInMLeft:
					return PossibleAmountsReach(callAmounts, hand.M, value, true);
				case ActionParameters.PossibleCallRangeInMRight:
					return PossibleAmountsReach(callAmounts, hand.M, value, false);
				case ActionParameters.PossibleRaiseRangeInMLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, hand.M, value, true);
				case ActionParameters.PossibleRaiseRangeInMRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, hand.M, value, false);
				case ActionParameters.PossibleBetAmountInMLeft:
					return PossibleAmountsReach(action.PossibleBetAmountRange, hand.M, value, true);
				// Divides by the effective pot before the action, so the result is a fraction of
				// the pot.
				case ActionParameters.PossibleCallRangeToPotLeft:
					return PossibleAmountsReach(callAmounts, action.EffPotBeforeAction, value, true);
				case ActionParameters.PossibleCallRangeToPotRight:
					return PossibleAmountsReach(callAmounts, action.EffPotBeforeAction, value, false);
				case ActionParameters.PossibleRaiseRangeToPotLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, action.EffPotBeforeAction, value, true);
				case ActionParameters.PossibleRaiseRangeToPotRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, action.EffPotBeforeAction, value, false);
				case ActionParameters.PossibleBetAmountToPotLeft:
					return PossibleAmountsReach(action.PossibleBetAmountRange, action.EffPotBeforeAction, value, true);
				// Divides by the pot at the start of the action's street.
				case ActionParameters.PossibleCallRangeToInitialPotLeft:
					return PossibleAmountsReach(callAmounts, streetData.InitialPot, value, true);
				case ActionParameters.PossibleCallRangeToInitialPotRight:
					return PossibleAmountsReach(callAmounts, streetData.InitialPot, value, false);
				case ActionParameters.PossibleRaiseRangeToInitialPotLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, streetData.InitialPot, value, true);
				case ActionParameters.PossibleRaiseRangeToInitialPotRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, streetData.InitialPot, value, false);
				case ActionParameters.PossibleBetAmountToInitialPotLeft:
					return PossibleAmountsReach(action.PossibleBetAmountRange, streetData.InitialPot, value, true);
				// Measured against the previous non-fold amount, which is 0 when there is none, so
				// these never hit for the first non-fold action.
				case ActionParameters.PossibleCallRangeToPrevActionLeft:
					return PossibleAmountsReach(callAmounts, previousAmount, value, true);
				case ActionParameters.PossibleCallRangeToPrevActionRight:
					return PossibleAmountsReach(callAmounts, previousAmount, value, false);
				case ActionParameters.PossibleRaiseRangeToPrevActionLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, previousAmount, value, true);
				case ActionParameters.PossibleRaiseRangeToPrevActionRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, previousAmount, value, false);
				case ActionParameters.PossibleBetAmountToPrevActionLeft:
					return PossibleAmountsReach(action.PossibleBetAmountRange, previousAmount, value, true);
				// Divides by the actor's effective stack.
				case ActionParameters.PossibleCallRangeToEffStacksizeLeft:
					return PossibleAmountsReach(callAmounts, action.EffStacksize, value, true);
				case ActionParameters.PossibleCallRangeToEffStacksizeRight:
					return PossibleAmountsReach(callAmounts, action.EffStacksize, value, false);
				case ActionParameters.PossibleRaiseRangeToEffStacksizeLeft:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, action.EffStacksize, value, true);
				case ActionParameters.PossibleRaiseRangeToEffStacksizeRight:
					return PossibleAmountsReach(action.PossibleRaiseAmountRange, action.EffStacksize, value, false);

				case ActionParameters.PlayersLeftInHandLeft:
					// The + 1 counts the actor, so two villains left means three players.
					return action.VillainsLeftInHand.Count + 1 >= value;
				case ActionParameters.PlayersLeftInHandRight:
					return action.VillainsLeftInHand.Count + 1 <= value;
				default:
					// Any parameter no case here or in ParameterHits handles ends the check with
					// this exception.
					throw new NotSupportedException($"Action parameter {parameter} is not checked on hands");
			}
		}

		/// <summary>
		/// Whether the amounts the player could put in, divided by the divisor, reach a Left bound
		/// (some amount is at least value) or a Right bound (some amount is at most value); as the
		/// bet sizing measures them, an empty range or a divisor of 0 reaches none.
		/// </summary>
		private static bool PossibleAmountsReach(Range amounts, double divisor, double value, bool isLeft)
		{
			// The bound runs from value to +∞ for Left and from -∞ to value for Right, with value
			// included in both.
			var bound = isLeft ? new Range(value, double.PositiveInfinity) : new Range(double.NegativeInfinity, value);
			// The divisor test short-circuits, so a zero or negative divisor never divides. The
			// division works on a clone, not on the range passed in. For example, raises of [4,
			// 10] into a pot of 8 give [0.5, 1.25]: a Right bound of 0.4 misses, while a Left
			// bound of 1 hits.
			return divisor > 0 && amounts.Clone().Divide(divisor).Intersect(bound, 0);
		}
	}
}
