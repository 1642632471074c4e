/*
 * Reads hand-level filter options from a dictionary of doubles into typed fields, using the base
 * class readers. Yes/no options become nullable bools, and Left/Right pairs become Ranges that are
 * null when both keys are missing. The PlayersPosition option becomes a nullable Positions value.
 * Build must run before the fields hold anything; it copies the dictionary's current values into
 * them and returns the same helper.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
	public class HandOptionsParametersOverlayHelper: EnumParametersHelper<HandOptionParameters>
	{
		public Range BigBlindRange;
		public bool? HeroOnBB;
		public bool? HeroOnSB;
		public bool? HeroOnSbOrBB;
		public Range ChipsumRange;
		public Range PlayersInHandRange;
		public bool? IsZoom;
		public Range AnteRange;
		public bool? IsFishOnBB;
		public bool? IsFishOnSB;
		public bool? IsFishOnSBorBB;
		public bool? IsRegsOnBlinds;
		public bool? IsSomebodyPostedBlindsOutOfQueue;
		public bool? IsHeroOnStraddle;
		public bool? HasStraddle;
		public bool? HasNoStraddle;
		public bool? IsFishOnStraddle;
		public bool? IsRegOnStraddle;

		public Range BBHiddenRange;
		public Range BuyInHiddenRange;
		public Positions? PlayersPosition;

		public Positions? _playersPosition
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Pars.TryGetValue(HandOptionParameters.PlayersPosition, out double value))
				{
					// The double is truncated to int before the enum cast, so a stored 2.7 yields
					// the Positions value 2. The cast accepts any integer value as it is.
					return (Positions)(int)value;
				}

				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandOptionsParametersOverlayHelper(Dictionary<HandOptionParameters, double> pars) : base(pars)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandOptionsParametersOverlayHelper Build()
		{
			BigBlindRange = GetRange(HandOptionParameters.BBLeft, HandOptionParameters.BBRight);
			HeroOnBB = GetBool(HandOptionParameters.HeroOnBb);
			HeroOnSB = GetBool(HandOptionParameters.HeroOnSB);
			HeroOnSbOrBB = GetBool(HandOptionParameters.HeroOnSBOrBB);
			ChipsumRange = GetRange(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight);
			PlayersInHandRange = GetRange(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight);
			IsZoom = GetBool(HandOptionParameters.IsZoom);
			AnteRange = GetRange(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight);
			IsFishOnBB = GetBool(HandOptionParameters.FishOnBB);
			IsFishOnSB = GetBool(HandOptionParameters.FishOnSB);
			IsFishOnSBorBB = GetBool(HandOptionParameters.FishOnSBorBB);
			IsRegsOnBlinds = GetBool(HandOptionParameters.RegsOnBlinds);
			IsSomebodyPostedBlindsOutOfQueue = GetBool(HandOptionParameters.SomebodyPostedBlindsOutOfQueue);
			HasStraddle = GetBool(HandOptionParameters.HasStraddle);
			HasNoStraddle = GetBool(HandOptionParameters.HasNoStraddle);
			IsFishOnStraddle = GetBool(HandOptionParameters.IsFishOnStraddle);
			IsRegOnStraddle = GetBool(HandOptionParameters.IsRegOnStraddle);
			IsHeroOnStraddle = GetBool(HandOptionParameters.HeroOnStraddle);
			
			// The hidden ranges are never null and have a fixed lower bound of 0, and only their
			// Right key is read. For example, BBHiddenRight = 10 gives 0 to 10, and no key gives 0
			// to positive infinity.
			BBHiddenRange = new Range(0, GetDouble(HandOptionParameters.BBHiddenRight) ?? double.PositiveInfinity);
			BuyInHiddenRange = new Range(0, GetDouble(HandOptionParameters.BuyInHiddenRight) ?? double.PositiveInfinity);
			// Copied from the computed property, so this public field stays fixed until Build runs
			// again, even if the dictionary changes.
			PlayersPosition = _playersPosition;

			return this;
		}
	}
}
