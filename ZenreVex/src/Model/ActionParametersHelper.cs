/*
 * Turns a dictionary of numeric action parameters into typed fields. Each yes/no parameter becomes
 * a nullable bool, and each Left/Right parameter pair becomes a Range. The constructor only hands
 * the dictionary to the base class, and nothing is read until Build runs. Until then, every field
 * keeps its default: null, or false for ContainsRegFishPars. Build reads the dictionary as it is
 * at that moment and returns the same helper, so later edits to the dictionary are only seen after
 * another Build call.
 */
using Common;
using ZenreVex.Common;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
	public class ActionParametersHelper: EnumParametersHelper<ActionParameters>
	{
		/// <summary>
		/// Each nullable bool is null when its key is absent from the dictionary. It is true when
		/// GetBool finds the stored value within 1e-06 of 1.0, and false for any other stored
		/// value, so 0.5 and 2 both read as false.
		/// </summary>
		public bool? IsFirstNonFoldActionOnStreet;
		public bool? IsLastNonFoldActionOnStreet;
		public bool? IsInPositionToEveryone;
		public bool? IsFirstPlayersActionOnStreet;
		public bool? IsLastPlayersActionOnStreet;
		public bool? IsHeroByNickname;
		public bool? OnlyAllin;
		public bool? ExcludeAllin;

		public bool? IsReg;
		public bool? IsFish;
		public bool? IsFishOrAtLeast2RegsLeft;
		public bool? IsRaisePossible;
		public bool? IsHeroLeftInHand;
		public bool? IsNotHeroByNickname;
		public bool? IsCallAllinPossible;
		public bool? IsCallNotAllinPossible;
		public bool? IsRaiseNotAllinPossible;
		public bool? IsOutOfPositionToEveryone;
		public bool? IsFirstRaiseOnStreet;
		public bool? IsInPositionPostflopToAllVpiped;
		public bool? IsOutOfPositionPostflopToAllVpiped;
		public bool? IsFirstRaiseOnStreetPossible;
		/// <summary>
		/// Not nullable. It is true when any of IsReg, IsFish or IsFishOrAtLeast2RegsLeft is
		/// present as a key, whatever its value, so a stored 0 still counts.
		/// </summary>
		public bool ContainsRegFishPars;
		public bool? PostedStraddle;
		public bool? NotPostedStraddle;
		public bool? IsLimp;
		public bool? IsNotLimp;
		public bool? HadLimpOpp;

		/// <summary>
		/// Ranges filled by GetRange are null when neither bound key is present. A missing left
		/// bound becomes 0, and a missing right bound becomes positive infinity.
		/// </summary>
		public Range AmountInBBRange;
		public Range AmountToPotRange;
		public Range AmountToInitialPotRange;
		public Range AmountInMRange;
		public Range AmountToPrevActionRange;
		public Range PotBeforeActionRange;
		public Range StacksizeToInitPotRange;
		public Range StacksizeInBBRange;
		public Range StacksizeInMRange;
		public Range EffStacksizeInBBRange;
		public Range EffStacksizeInMRange;
		public Range EffStacksizeToInitPotRange;
		public Range EffStacksizeToPrevActionRange;
		public Range EffStacksizeToPotRange;
		public Range EffStacksizeAmongVpipedInBBRange;
		public Range EffStacksizeAmongVpipedInMRange;


		/// <summary>
		/// In each group below, the PossibleBetAmount range is built differently from its call and
		/// raise siblings. It is never null and reads only a Left key, so its upper bound is always
		/// positive infinity.
		/// </summary>
		public Range PossibleCallRangeInBBRange;
		public Range PossibleRaiseRangeInBBRange;
		public Range PossibleBetAmountInBBRange;

		public Range PossibleCallRangeInMRange;
		public Range PossibleRaiseRangeInMRange;
		public Range PossibleBetAmountInMRange;

		public Range PossibleCallRangeToPotRange;
		public Range PossibleRaiseRangeToPotRange;
		public Range PossibleBetAmountToPotRange;

		public Range PossibleCallRangeToInitialPotRange;
		/// <summary>
		/// Filled in Build from the PossibleRaiseRangeToInitialPotLeft and
		/// PossibleRaiseRangeToInitialPotRight keys.
		/// </summary>
		public Range RangePossibleRaiseRangeToInitialPot;
		public Range PossibleBetAmountToInitialPotRange;

		public Range PossibleCallRangeToPrevActionRange;
		public Range PossibleRaiseRangeToPrevActionRange;
		public Range PossibleBetAmountToPrevActionRange;

		public Range BetSizeToEffStackRange;
		public Range PossibleCallRangeToEffStacksizeRange;
		public Range PossibleRaiseRangeToEffStacksizeRange;
		public Range PlayersLeftInHandRange;

		/// <summary>
		/// The base constructor stores the given dictionary itself, so the caller and this helper
		/// share it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionParametersHelper(Dictionary<ActionParameters, double> pars) : base(pars)
		{
		}

		/// <summary>
		/// Call once the dictionary holds all parameters. Each call overwrites every field from the
		/// current dictionary contents.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionParametersHelper Build()
		{
			IsFirstNonFoldActionOnStreet = GetBool(ActionParameters.IsFirstNonFoldActionOnStreet);
			IsLastNonFoldActionOnStreet = GetBool(ActionParameters.IsLastNonFoldActionOnStreet);
			IsInPositionToEveryone = GetBool(ActionParameters.IsInPositionToEveryone);

			IsReg = GetBool(ActionParameters.IsReg);
			IsFish = GetBool(ActionParameters.IsFish);
			IsFishOrAtLeast2RegsLeft = GetBool(ActionParameters.IsFishOrAtLeast2RegsLeft);
			IsRaisePossible = GetBool(ActionParameters.IsRaisePossible);
			IsHeroLeftInHand = GetBool(ActionParameters.IsHeroLeftInHand);
			IsNotHeroByNickname = GetBool(ActionParameters.IsNotHeroByNickname);
			IsCallAllinPossible = GetBool(ActionParameters.IsCallAllinPossible);
			IsCallNotAllinPossible = GetBool(ActionParameters.IsCallNotAllinPossible);
			IsRaiseNotAllinPossible = GetBool(ActionParameters.IsRaiseNotAllinPossible);
			IsOutOfPositionToEveryone = GetBool(ActionParameters.IsOutOfPositionToEveryone);
			IsFirstRaiseOnStreet = GetBool(ActionParameters.IsFirstRaiseOnStreet);
			IsInPositionPostflopToAllVpiped = GetBool(ActionParameters.IsInPositionPostflopToAllVpiped);
			IsOutOfPositionPostflopToAllVpiped = GetBool(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
			IsFirstRaiseOnStreetPossible = GetBool(ActionParameters.IsFirstRaiseOnStreetPossible);
			PostedStraddle = GetBool(ActionParameters.PostedStraddle);
			NotPostedStraddle = GetBool(ActionParameters.NotPostedStraddle);
			IsLimp = GetBool(ActionParameters.IsLimp);
			IsNotLimp = GetBool(ActionParameters.IsNotLimp);
			HadLimpOpp = GetBool(ActionParameters.HadLimpOpp);
			// Checks keys only, unlike GetBool. With IsFish stored as 0, IsFish becomes false but
			// ContainsRegFishPars is still true.
			ContainsRegFishPars = Pars.ContainsKey(ActionParameters.IsReg) ||
								Pars.ContainsKey(ActionParameters.IsFish) || Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);

			// Example: with only AmountInBBRight = 3 stored, AmountInBBRange runs from 0 to 3;
			// with neither key stored, it is null.
			AmountInBBRange = GetRange(ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			AmountToPotRange = GetRange(ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
			AmountToInitialPotRange = GetRange(ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			AmountInMRange = GetRange(ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			AmountToPrevActionRange = GetRange(ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);

			PotBeforeActionRange = GetRange(ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

			EffStacksizeToInitPotRange = GetRange(ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
			EffStacksizeToPrevActionRange = GetRange(ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
			EffStacksizeToPotRange = GetRange(ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);

			StacksizeToInitPotRange = GetRange(ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
			StacksizeInBBRange = GetRange(ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			StacksizeInMRange = GetRange(ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);

			EffStacksizeInBBRange = GetRange(ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			EffStacksizeInMRange = GetRange(ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);

			EffStacksizeAmongVpipedInBBRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			EffStacksizeAmongVpipedInMRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);

			PossibleCallRangeInBBRange = GetRange(ActionParameters.PossibleCallRangeInBBLeft, ActionParameters.PossibleCallRangeInBBRight);
			PossibleRaiseRangeInBBRange = GetRange(ActionParameters.PossibleRaiseRangeInBBLeft, ActionParameters.PossibleRaiseRangeInBBRight);
			// Always created, even when no key is stored. An absent PossibleBetAmountInBBLeft
			// gives a Range from 0 to positive infinity, and no Right key is consulted.
			PossibleBetAmountInBBRange = new Range(
				GetDouble(ActionParameters.PossibleBetAmountInBBLeft) ?? 0, double.PositiveInfinity);

			PossibleCallRangeInMRange = GetRange(ActionParameters.PossibleCallRangeInMLeft, ActionParameters.PossibleCallRangeInMRight);
			PossibleRaiseRangeInMRange = GetRange(ActionParameters.PossibleRaiseRangeInMLeft, ActionParameters.PossibleRaiseRangeInMRight);
			PossibleBetAmountInMRange = new Range(
				GetDouble(ActionParameters.PossibleBetAmountInMLeft) ?? 0, double.PositiveInfinity);

			PossibleCallRangeToPotRange = GetRange(ActionParameters.PossibleCallRangeToPotLeft, ActionParameters.PossibleCallRangeToPotRight);
			PossibleRaiseRangeToPotRange = GetRange(ActionParameters.PossibleRaiseRangeToPotLeft, ActionParameters.PossibleRaiseRangeToPotRight);
			PossibleBetAmountToPotRange = new Range(
				GetDouble(ActionParameters.PossibleBetAmountToPotLeft) ?? 0, double.PositiveInfinity);

			PossibleCallRangeToInitialPotRange = GetRange(ActionParameters.PossibleCallRangeToInitialPotLeft, ActionParameters.PossibleCallRangeToInitialPotRight);
			RangePossibleRaiseRangeToInitialPot = GetRange(ActionParameters.PossibleRaiseRangeToInitialPotLeft, ActionParameters.PossibleRaiseRangeToInitialPotRight);
			PossibleBetAmountToInitialPotRange = new Range(
				GetDouble(ActionParameters.PossibleBetAmountToInitialPotLeft) ?? 0, double.PositiveInfinity);

			PossibleCallRangeToPrevActionRange = GetRange(ActionParameters.PossibleCallRangeToPrevActionLeft, ActionParameters.PossibleCallRangeToPrevActionRight);
			PossibleRaiseRangeToPrevActionRange = GetRange(ActionParameters.PossibleRaiseRangeToPrevActionLeft, ActionParameters.PossibleRaiseRangeToPrevActionRight);
			PossibleBetAmountToPrevActionRange = new Range(
				GetDouble(ActionParameters.PossibleBetAmountToPrevActionLeft) ?? 0, double.PositiveInfinity);
			// Uses GetRange, so it is null when both keys are absent, unlike the bet-amount ranges
			// just above.
			BetSizeToEffStackRange = GetRange(ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight);
			PossibleCallRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleCallRangeToEffStacksizeLeft, ActionParameters.PossibleCallRangeToEffStacksizeRight);
			PossibleRaiseRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleRaiseRangeToEffStacksizeLeft, ActionParameters.PossibleRaiseRangeToEffStacksizeRight);

			// Example: PlayersLeftInHandLeft = 2 with no Right key gives a Range from 2 to
			// positive infinity.
			PlayersLeftInHandRange = GetRange(ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);

			IsFirstPlayersActionOnStreet = GetBool(ActionParameters.IsFirstPlayersActionOnStreet);
			IsLastPlayersActionOnStreet = GetBool(ActionParameters.IsLastPlayersActionOnStreet);
			IsHeroByNickname = GetBool(ActionParameters.IsHeroByNickname);
			OnlyAllin = GetBool(ActionParameters.OnlyAllin);
			ExcludeAllin = GetBool(ActionParameters.ExcludeAllin);

			// Returning this lets callers write new ActionParametersHelper(pars).Build() in one
			// expression.
			return this;
		}
	}
}
