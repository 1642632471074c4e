/*
 * Decides whether a recorded hand action matches a bet-sizing option. A match needs the same
 * action type, the same hand stage (derived from the street), and amount and effective-stack
 * values that fall within the option's ranges. The option's flags pick the unit for both values,
 * checked in this order: to pot, in BB, in M, to previous action. A call is sized by the previous
 * non-fold action, not by the call itself. ActionHitCase tests the amount actually chosen, while
 * ActionHitOpp asks whether the range of amounts the actor could have chosen overlaps the option's
 * range.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex
{
    public static class BetSizingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ActionHitCase(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand)
        {
            // call case
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.CallBBV1)
            {
                // A call with no earlier non-fold action has nothing to be sized against, so it
                // can never match.
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                if (actionInHand.Type == bsOption.ActionType
                    && actionInHand.Street.ToHandStage() == bsOption.HandStage
                    && bsOption.AmountRange.Contains(GetAmountOption(actionInHand.PreviousNonFoldAction, bsOption), 0.001)
                    && bsOption.StacksizeToXRange.Contains(GetStacksizeOption(actionInHand.PreviousNonFoldAction, bsOption), 0))
                {
                    // IsAllin demands that the sized action be almost all-in, and NotAllin demands
                    // that it not be. With neither flag set, any size passes. With both set,
                    // nothing can pass: an almost all-in action clears the first test and then
                    // fails the last.
                    if (bsOption.IsAllin && !actionInHand.PreviousNonFoldAction.IsAlmostAllin)
                        return false;
                    if (!bsOption.NotAllin)
                        return true;
                    return !actionInHand.PreviousNonFoldAction.IsAlmostAllin;
                }

                return false;
            }

            if (actionInHand.Type == bsOption.ActionType
                && actionInHand.Street.ToHandStage() == bsOption.HandStage
                && bsOption.AmountRange.Contains(GetAmountOption(actionInHand, bsOption), 0.001)
                && bsOption.StacksizeToXRange.Contains(GetStacksizeOption(actionInHand, bsOption), 0.001))
            {
                // not allin
                if (bsOption.IsAllin && !actionInHand.IsAlmostAllin)
                    return false;
                if (!bsOption.NotAllin)
                    return true;
                return !actionInHand.IsAlmostAllin;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ActionHitOpp(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand, Hand hand)
        {
            // call case
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.CallBBV1)
            {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                // Unlike ActionHitCase, the type test here goes through IsAnalogueTo rather than
                // exact equality.
                if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType)
                    && actionInHand.Street.ToHandStage() == bsOption.HandStage
                    && bsOption.AmountRange.Contains(GetAmountOption(actionInHand.PreviousNonFoldAction, bsOption), 0.001)
                    && bsOption.StacksizeToXRange.Contains(GetStacksizeOption(actionInHand.PreviousNonFoldAction, bsOption), 0))
                {
                    if (bsOption.IsAllin && !actionInHand.PreviousNonFoldAction.IsAlmostAllin)
                        return false;
                    if (!bsOption.NotAllin)
                        return true;
                    return !actionInHand.PreviousNonFoldAction.IsAlmostAllin;
                }

                return false;
            }

            if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType)
                && actionInHand.Street.ToHandStage() == bsOption.HandStage
                && GetPossibleAmountRange(actionInHand, bsOption, hand).Intersect(bsOption.AmountRange, 0.001))
            {
                if (bsOption.StacksizeToXRange.Contains(GetStacksizeOption(actionInHand, bsOption), 0.001))
                {
                    // A raise option also needs IsRaisePossible. The all-in flags are not
                    // consulted on this path.
                    if (bsOption.ActionType == ActionTypes.Raise)
                        return actionInHand.IsRaisePossible;
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetStacksizeOption(ActionInHand a, BetSizingOption b)
        {
            // stacksize type
            if (b.ToPot)
                return a.EffStacksize / a.EffPotBeforeAction;

            if (b.InBB)
                return a.EffStacksizeInBB;

            if (b.InM)
                return a.EffStacksizeInM;

            if (b.ToPrevAction)
                return a.EffStacksizeToPrevAction;

            // Reached only when none of the four unit flags is set.
            throw new ArgumentException("wrong stacksize type");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetAmountOption(ActionInHand a, BetSizingOption b)
        {
            // amount type
            if (b.ToPot)
                return a.AmountToPot;

            if (b.InBB)
                return a.AmountEffInBB;

            if (b.InM)
                return a.AmountEffInM;

            if (b.ToPrevAction)
                return a.AmountToPrevAction;

            throw new ArgumentException("wrong amount type");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Range GetPossibleAmountRange(ActionInHand actionInHand, BetSizingOption bs, Hand hand)
        {
            Range amountRange = null;
            // The base range starts in chips, chosen by the option's action type. The action's own
            // range is cloned before it is scaled.
            if (bs.ActionType == ActionTypes.Bet)
            {
                amountRange = actionInHand.PossibleBetAmountRange.Clone();
            }
            else if (bs.ActionType == ActionTypes.Raise)
            {
                amountRange = actionInHand.PossibleRaiseAmountRange.Clone();
            }
            else if (bs.ActionType == ActionTypes.Call || bs.ActionType == ActionTypes.CallBBV1)
            {
                // A call has exactly one possible amount, so the range collapses to the single
                // point AmountToCall.
                amountRange = new Range(actionInHand.AmountToCall, actionInHand.AmountToCall);
            }
            else
                throw new InvalidOperationException("in GetPossibleAmountRamge can't be bs.ActionType == Check");

            if (bs.InBB)
                return amountRange.Divide(hand.BBAmount);
            if (bs.InM)
                return amountRange.Divide(hand.M);
            if (bs.ToPot)
                return amountRange.Divide(actionInHand.EffPotBeforeAction);
            if (bs.ToPrevAction)
            {
                // Scaling by the previous action needs a positive previous amount. Otherwise a
                // default-constructed Range is returned instead of a division.
                if (actionInHand.PreviousNonFoldAction != null && actionInHand.PreviousNonFoldAction.Amount > 0)
                    return amountRange.Divide(actionInHand.PreviousNonFoldAction.Amount);
                return new Range();
            }
            throw new ArgumentException("wrong amount type");
        }
    }
}
