/*
 * Describes one action a poker filter looks for: the action type, whether it is the player's or a
 * villain's, positions, numeric parameters, stat ranges and an optional player id, all serialized
 * with protobuf-net. Positions are stored in two fields, and the Positions property merges them
 * into one effective value, with the full position set meaning no restriction.
 * GetDescriptionInlines and GetDetailsInlines turn the settings into styled text runs for display.
 * Overlaps compares this filter's constraints with another action. It reads OverlapHelper, which
 * PrepareToOverlapCheking must build first on both instances whenever both have parameters.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ZenreVex.Properties;
using System.Windows.Documents;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class ActionInFilter
	{
		/// <summary>
		/// Action kind this filter matches; compared first in Overlaps and shown in the title and
		/// in ToString.
		/// </summary>
		[ProtoMember(1)] public ActionTypes Type;
		/// <summary>
		/// Parameter constraints keyed by ActionParameters; flags are stored as 1 or 0 by the bool
		/// SetPar overload, numbers as given.
		/// </summary>
		[ProtoMember(2)] public Dictionary<ActionParameters, double> Pars;
		/// <summary>
		/// True for the player's own action, false for a villain's; IsVillainsAction is its
		/// inverse.
		/// </summary>
		[ProtoMember(3)] public bool IsPlayersAction;
		/// <summary>
		/// IsRequired makes protobuf-net write this field even when it holds 0, so the 0 stored by
		/// the Positions setter is written out and read back instead of being skipped as a default
		/// value.
		/// </summary>
		[ProtoMember(4, IsRequired = true)] public Positions PositionsDeprecated;
		/// <summary>
		/// Stat conditions; any entry makes Overlaps return false and adds description lines.
		/// </summary>
		[ProtoMember(5)] public List<FilterStatRange> StatRanges;
		/// <summary>
		/// Only adds the footnote run in GetDetailsInlines when StatRanges is not empty.
		/// </summary>
		[ProtoMember(6)] public bool IsStatRangesAppliedToLeftVillains;
		[ProtoMember(7)] public int PlayerId; // not applied if 0
		/// <summary>
		/// Null means the full position set, Straddle included; the Positions setter never stores
		/// that full set here.
		/// </summary>
		[ProtoMember(8)] public Positions? PositionsUpdated;
		/// <summary>
		/// Not a proto member, so it is never serialized and stays null until
		/// PrepareToOverlapCheking runs.
		/// </summary>
		private ActionParametersHelper overlapHelper;

		[ProtoIgnore]
		public Positions Positions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// An explicitly set value wins over the other field.
				if (PositionsUpdated != null)
					return PositionsUpdated.Value;

				// A stored value of 0, or the ten positions without Straddle, falls through to the
				// full set with Straddle; any other value, e.g. BTN|CO, is returned as stored.
				if (PositionsDeprecated != (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && PositionsDeprecated != 0)
					return PositionsDeprecated;

				return Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Clearing the other field makes the getter depend on PositionsUpdated alone: a
				// full-set value stores null, the getter then finds 0 here and returns the full
				// set; a value of BTN is stored and returned as BTN.
				PositionsDeprecated = 0;
				PositionsUpdated = value == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)
					? null : (Positions?)value;
			}
		}

		/// <summary>
		/// default(ActionTypes) is the enum's zero value, and the filter is a villain's action.
		/// </summary>
		public ActionInFilter() : this(default(ActionTypes), false)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter(ActionTypes type, bool isPlayersAction, Dictionary<ActionParameters, double> pars = null)
		{
			// If pars is given, it replaces this empty dictionary without copying, so later SetPar
			// calls also change the caller's dictionary.
			Pars = new Dictionary<ActionParameters, double>();
			// The full set with Straddle is neither 0 nor the ten-position value, so the getter
			// returns it unchanged, which is the same as no restriction.
			PositionsDeprecated = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
			StatRanges = new List<FilterStatRange>();
			Type = type;
			IsPlayersAction = isPlayersAction;

			if (pars != null) Pars = pars;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionInFilterBuilder Build()
		{
			return new ActionInFilterBuilder();
		}

		public bool IsVillainsAction
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return !IsPlayersAction; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { IsPlayersAction = !value; }
		}

		public bool IsRaise
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Type == ActionTypes.Raise; }
		}

		/// <summary>
		/// True when any of the three keys is present, whatever value it holds.
		/// </summary>
		public bool ContainsFishRegPars
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Pars.ContainsKey(ActionParameters.IsFish) || Pars.ContainsKey(ActionParameters.IsReg) ||
				       Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetTitle()
		{
			// For example "Villain " followed by the type's ToLongAbbrWithS text.
			return (IsPlayersAction ? "Player " : "Villain ") + Type.ToLongAbbrWithS();
		}

		/// <summary>
		/// Type, IsPlayersAction, IsStatRangesAppliedToLeftVillains and PositionsDeprecated are not
		/// considered; only PositionsUpdated, Pars, StatRanges and PlayerId are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDefault()
		{
			return !PositionsUpdated.HasValue &&
			       Pars.Count == 0 &&
			       StatRanges.Count == 0 &&
			       PlayerId == 0;
		}

		/// <summary>
		/// Lazy iterator: yields the title in the villain or player font, then every detail run
		/// with the configured indent put before its text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<Inline> GetDescriptionInlines()
		{
			var filterDescription = ConfigFilterDescription.I;

			yield return new Run(GetTitle())
				.WithFontOptions(!IsPlayersAction ? filterDescription.VillainsActionFont : filterDescription.PlayersActionFont);

			foreach (var run in GetDetailsInlines())
			{
				// Changes the text of the run object itself; GetDetailsInlines builds new runs on
				// each enumeration, so the indent is added once per run.
				run.Text = filterDescription.Indent + run.Text;
				yield return run;
			}
		}

		/// <summary>
		/// Lazy iterator that yields runs in a fixed order: positions, player id, parameter
		/// descriptions, stat ranges, then the footnote.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<Run> GetDetailsInlines()
		{
			var filterDescription = ConfigFilterDescription.I;

			// Positions line is skipped when the effective value is the full set, so an
			// unrestricted filter shows nothing here.
			if (Positions != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
				yield return new Run(Properties.Poker.Position + ": " + Positions.ToStringRepresentation())
					.WithFontOptions(filterDescription.DetailsFont);

			if (PlayerId != 0)
				yield return new Run("Player Id = " + PlayerId)
					.WithFontOptions(filterDescription.DetailsFont);

			// Parameter runs come from AutoDescriptionHelper and are passed through without the
			// details font set here.
			foreach (var par in AutoDescriptionHelper.GetDescription(Pars, x => AutoDescriptionHelper.GetDescription(x)))
				yield return par;

			// Stat ranges whose FilterId fails IsValidEntityId are left out of the description but
			// still count toward the footnote check below.
			foreach (var statRange in StatRanges)
				if (MultyEntityExtensions.IsValidEntityId<Filter>(statRange.FilterId))
					yield return new Run(statRange.GetDescription())
						.WithFontOptions(filterDescription.DetailsFont);

			// The footnote is marked with a leading asterisk and uses the footnote font.
			if (StatRanges.Count > 0 && IsStatRangesAppliedToLeftVillains)
				yield return new Run("*" + Properties.PopupHudEditor.StatRangesAppliedToLeftVillains)
					.WithFontOptions(filterDescription.FootnoteFont);
		}

		/// <summary>
		/// Stores the bounds as two separate parameters, AmountInBBLeft and AmountInBBRight, and
		/// returns this for chaining.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter SetBetSizing(double left, double right)
		{
			return SetPar(ActionParameters.AmountInBBLeft, left)
				.SetPar(ActionParameters.AmountInBBRight, right);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter SetPar(ActionParameters par, double value)
		{
			// AddOrSet replaces any earlier value for the same key, so setting a parameter twice
			// keeps the last value.
			Pars.AddOrSet(par, value);
			return this;
		}

		/// <summary>
		/// Flags are stored as 1 or 0; with the default argument, SetPar(par) sets the flag to 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter SetPar(ActionParameters par, bool value = true)
		{
			Pars.AddOrSet(par, value ? 1 : 0);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemovePar(ActionParameters par)
		{
			Pars.RemoveIfExists(par);
		}

		/// <summary>
		/// Builds the helper from the current Pars and returns this, so it can be chained before
		/// Overlaps.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter PrepareToOverlapCheking()
		{
			OverlapHelper = new ActionParametersHelper(Pars)
				.Build();

			return this;
		}

		/// <summary>
		/// Only PrepareToOverlapCheking assigns this, through the private setter.
		/// </summary>
		public ActionParametersHelper OverlapHelper
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return overlapHelper; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { overlapHelper = value; }
		}

		/// <summary>
		/// One-directional test: only what this filter constrains is checked, and other must match
		/// each constraint; e.g. a Raise filter with no parameters overlaps every raise on the same
		/// side with overlapping positions, whatever the other's parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Overlaps(ActionInFilter other)
		{
			if (Type != other.Type) return false;
			if (IsPlayersAction != other.IsPlayersAction) return false;
			// Uses the effective Positions of both, so a stored null or 0 counts as the full set.
			if (!Positions.Overlaps(other.Positions)) return false;
			// A PlayerId of 0 on this side matches any player; on the other side it matches only
			// when this is also 0.
			if (PlayerId != 0 && PlayerId != other.PlayerId) return false;
			if (StatRanges.Count > 0) return false; // filter isn't applicable to real hand analysys
			// Empty Pars returns before OverlapHelper is read, so the helper is needed only when
			// both sides have parameters; otherwise a null helper would throw
			// NullReferenceException below.
			if (Pars.Count == 0) return true;
			if (other.Pars.Count == 0) return false;

			// Both sides must agree on whether fish/reg parameters are present at all.
			if (OverlapHelper.ContainsRegFishPars != other.OverlapHelper.ContainsRegFishPars)
				return false;

			// Each flag check follows one rule: null on this side means no constraint, otherwise
			// other's value must be equal, so this true against other null returns false.
			if (OverlapHelper.IsFirstRaiseOnStreet != null && other.OverlapHelper.IsFirstRaiseOnStreet != OverlapHelper.IsFirstRaiseOnStreet) return false;
			if (OverlapHelper.IsReg != null && OverlapHelper.IsReg != other.OverlapHelper.IsReg) return false;
			if (OverlapHelper.IsFish != null && OverlapHelper.IsFish != other.OverlapHelper.IsFish) return false;
			if (OverlapHelper.IsFishOrAtLeast2RegsLeft != null && other.OverlapHelper.IsFishOrAtLeast2RegsLeft != OverlapHelper.IsFishOrAtLeast2RegsLeft) return false;
			if (OverlapHelper.IsFirstNonFoldActionOnStreet != null && other.OverlapHelper.IsFirstNonFoldActionOnStreet != OverlapHelper.IsFirstNonFoldActionOnStreet) return false;
			if (OverlapHelper.IsLastNonFoldActionOnStreet != null && OverlapHelper.IsLastNonFoldActionOnStreet != other.OverlapHelper.IsLastNonFoldActionOnStreet) return false;
			if (OverlapHelper.IsFirstPlayersActionOnStreet != null && other.OverlapHelper.IsFirstPlayersActionOnStreet != OverlapHelper.IsFirstPlayersActionOnStreet) return false;
			if (OverlapHelper.IsLastPlayersActionOnStreet != null && OverlapHelper.IsLastPlayersActionOnStreet != other.OverlapHelper.IsLastPlayersActionOnStreet) return false;
			if (OverlapHelper.IsInPositionPostflopToAllVpiped != null && OverlapHelper.IsInPositionPostflopToAllVpiped != other.OverlapHelper.IsInPositionPostflopToAllVpiped) return false;
			if (OverlapHelper.IsOutOfPositionPostflopToAllVpiped != null && OverlapHelper.IsOutOfPositionPostflopToAllVpiped != other.OverlapHelper.IsOutOfPositionPostflopToAllVpiped) return false;
			if (OverlapHelper.IsInPositionToEveryone != null && other.OverlapHelper.IsInPositionToEveryone != OverlapHelper.IsInPositionToEveryone) return false;
			if (OverlapHelper.IsOutOfPositionToEveryone != null && OverlapHelper.IsOutOfPositionToEveryone != other.OverlapHelper.IsOutOfPositionToEveryone) return false;
			if (OverlapHelper.IsHeroByNickname != null
			    && other.OverlapHelper.IsHeroByNickname != OverlapHelper.IsHeroByNickname)
				return false;
			if (OverlapHelper.IsHeroLeftInHand != null && other.OverlapHelper.IsHeroLeftInHand != OverlapHelper.IsHeroLeftInHand) return false;
			if (OverlapHelper.IsNotHeroByNickname != null && OverlapHelper.IsNotHeroByNickname != other.OverlapHelper.IsNotHeroByNickname) return false;
			if (OverlapHelper.OnlyAllin != null && OverlapHelper.OnlyAllin != other.OverlapHelper.OnlyAllin) return false;
			if (OverlapHelper.ExcludeAllin != null && OverlapHelper.ExcludeAllin != other.OverlapHelper.ExcludeAllin) return false;

			// Each range check follows one rule: a null range on this side means no constraint;
			// otherwise other must have that range too and the two must overlap according to the
			// range type's Overlaps, called with 0 as its second argument.
			if (OverlapHelper.StacksizeInMRange != null && (other.OverlapHelper.StacksizeInMRange == null || !OverlapHelper.StacksizeInMRange.Overlaps(other.OverlapHelper.StacksizeInMRange, 0d)))
				return false;

			if (OverlapHelper.IsCallAllinPossible != null && OverlapHelper.IsCallAllinPossible != other.OverlapHelper.IsCallAllinPossible) return false;
			if (OverlapHelper.IsCallNotAllinPossible != null && other.OverlapHelper.IsCallNotAllinPossible != OverlapHelper.IsCallNotAllinPossible) return false;
			if (OverlapHelper.IsRaiseNotAllinPossible != null && other.OverlapHelper.IsRaiseNotAllinPossible != OverlapHelper.IsRaiseNotAllinPossible) return false;
			if (OverlapHelper.IsRaisePossible != null && other.OverlapHelper.IsRaisePossible != OverlapHelper.IsRaisePossible) return false;
			if (OverlapHelper.IsFirstRaiseOnStreetPossible != null && OverlapHelper.IsFirstRaiseOnStreetPossible != other.OverlapHelper.IsFirstRaiseOnStreetPossible) return false;

			if (OverlapHelper.EffStacksizeInBBRange != null && (other.OverlapHelper.EffStacksizeInBBRange == null || !OverlapHelper.EffStacksizeInBBRange.Overlaps(other.OverlapHelper.EffStacksizeInBBRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeInMRange != null && (other.OverlapHelper.EffStacksizeInMRange == null || !OverlapHelper.EffStacksizeInMRange.Overlaps(other.OverlapHelper.EffStacksizeInMRange, 0d)))
				return false;

			if (OverlapHelper.StacksizeInBBRange != null && (other.OverlapHelper.StacksizeInBBRange == null || !OverlapHelper.StacksizeInBBRange.Overlaps(other.OverlapHelper.StacksizeInBBRange, 0d)))
				return false;

			if (OverlapHelper.StacksizeToInitPotRange != null && (other.OverlapHelper.StacksizeToInitPotRange == null || !OverlapHelper.StacksizeToInitPotRange.Overlaps(other.OverlapHelper.StacksizeToInitPotRange, 0d)))
				return false;

			if (OverlapHelper.AmountInMRange != null && (other.OverlapHelper.AmountInMRange == null || !OverlapHelper.AmountInMRange.Overlaps(other.OverlapHelper.AmountInMRange, 0d)))
				return false;

			if (OverlapHelper.AmountToInitialPotRange != null && (other.OverlapHelper.AmountToInitialPotRange == null || !OverlapHelper.AmountToInitialPotRange.Overlaps(other.OverlapHelper.AmountToInitialPotRange, 0d)))
				return false;

			if (OverlapHelper.AmountInBBRange != null && (other.OverlapHelper.AmountInBBRange == null || !OverlapHelper.AmountInBBRange.Overlaps(other.OverlapHelper.AmountInBBRange, 0d)))
				return false;

			if (OverlapHelper.AmountToPrevActionRange != null && (other.OverlapHelper.AmountToPrevActionRange == null || !OverlapHelper.AmountToPrevActionRange.Overlaps(other.OverlapHelper.AmountToPrevActionRange, 0d)))
				return false;

			if (OverlapHelper.AmountToPotRange != null && (other.OverlapHelper.AmountToPotRange == null || !OverlapHelper.AmountToPotRange.Overlaps(other.OverlapHelper.AmountToPotRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeToPrevActionRange != null && (other.OverlapHelper.EffStacksizeToPrevActionRange == null || !OverlapHelper.EffStacksizeToPrevActionRange.Overlaps(other.OverlapHelper.EffStacksizeToPrevActionRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeToPotRange != null && (other.OverlapHelper.EffStacksizeToPotRange == null || !OverlapHelper.EffStacksizeToPotRange.Overlaps(other.OverlapHelper.EffStacksizeToPotRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeToInitPotRange != null && (other.OverlapHelper.EffStacksizeToInitPotRange == null || !OverlapHelper.EffStacksizeToInitPotRange.Overlaps(other.OverlapHelper.EffStacksizeToInitPotRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeAmongVpipedInBBRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInBBRange == null || !OverlapHelper.EffStacksizeAmongVpipedInBBRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInBBRange, 0d)))
				return false;

			if (OverlapHelper.EffStacksizeAmongVpipedInMRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInMRange == null || !OverlapHelper.EffStacksizeAmongVpipedInMRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInMRange, 0d)))
				return false;

			if (OverlapHelper.PossibleCallRangeToEffStacksizeRange != null && (other.OverlapHelper.PossibleCallRangeToEffStacksizeRange == null || !OverlapHelper.PossibleCallRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleCallRangeToEffStacksizeRange, 0d)))
				return false;

			if (OverlapHelper.PossibleRaiseRangeToEffStacksizeRange != null && (other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange == null || !OverlapHelper.PossibleRaiseRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange, 0d)))
				return false;

			if (OverlapHelper.BetSizeToEffStackRange != null && (other.OverlapHelper.BetSizeToEffStackRange == null || !OverlapHelper.BetSizeToEffStackRange.Overlaps(other.OverlapHelper.BetSizeToEffStackRange, 0d)))
				return false;

			if (OverlapHelper.PotBeforeActionRange != null && (other.OverlapHelper.PotBeforeActionRange == null || !OverlapHelper.PotBeforeActionRange.Overlaps(other.OverlapHelper.PotBeforeActionRange, 0d)))
				return false;

			// The same range rule, written as nested checks.
			if (OverlapHelper.PlayersLeftInHandRange != null)
			{
				if (other.OverlapHelper.PlayersLeftInHandRange == null)
					return false;

				if (!OverlapHelper.PlayersLeftInHandRange.Overlaps(other.OverlapHelper.PlayersLeftInHandRange, 0d))
					return false;
			}

			if (OverlapHelper.PossibleCallRangeInBBRange != null && (other.OverlapHelper.PossibleCallRangeInBBRange == null || !OverlapHelper.PossibleCallRangeInBBRange.Overlaps(other.OverlapHelper.PossibleCallRangeInBBRange, 0d)))
				return false;

			if (OverlapHelper.PossibleRaiseRangeInBBRange != null && (other.OverlapHelper.PossibleRaiseRangeInBBRange == null || !OverlapHelper.PossibleRaiseRangeInBBRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInBBRange, 0d)))
				return false;

			if (OverlapHelper.PossibleBetAmountInBBRange != null && (other.OverlapHelper.PossibleBetAmountInBBRange == null || !OverlapHelper.PossibleBetAmountInBBRange.Overlaps(other.OverlapHelper.PossibleBetAmountInBBRange, 0d)))
				return false;

			if (OverlapHelper.PossibleCallRangeInMRange != null && (other.OverlapHelper.PossibleCallRangeInMRange == null || !OverlapHelper.PossibleCallRangeInMRange.Overlaps(other.OverlapHelper.PossibleCallRangeInMRange, 0d)))
				return false;

			if (OverlapHelper.PossibleRaiseRangeInMRange != null && (other.OverlapHelper.PossibleRaiseRangeInMRange == null || !OverlapHelper.PossibleRaiseRangeInMRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInMRange, 0d)))
				return false;

			if (OverlapHelper.PossibleBetAmountInMRange != null && (other.OverlapHelper.PossibleBetAmountInMRange == null || !OverlapHelper.PossibleBetAmountInMRange.Overlaps(other.OverlapHelper.PossibleBetAmountInMRange, 0d)))
				return false;

			if (OverlapHelper.PossibleCallRangeToPotRange != null && (other.OverlapHelper.PossibleCallRangeToPotRange == null || !OverlapHelper.PossibleCallRangeToPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPotRange, 0d)))
				return false;

			if (OverlapHelper.PossibleRaiseRangeToPotRange != null && (other.OverlapHelper.PossibleRaiseRangeToPotRange == null || !OverlapHelper.PossibleRaiseRangeToPotRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPotRange, 0d)))
				return false;

			if (OverlapHelper.PossibleBetAmountToPotRange != null && (other.OverlapHelper.PossibleBetAmountToPotRange == null || !OverlapHelper.PossibleBetAmountToPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPotRange, 0d)))
				return false;

			if (OverlapHelper.PossibleCallRangeToInitialPotRange != null && (other.OverlapHelper.PossibleCallRangeToInitialPotRange == null || !OverlapHelper.PossibleCallRangeToInitialPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToInitialPotRange, 0d)))
				return false;

			if (OverlapHelper.RangePossibleRaiseRangeToInitialPot != null && (other.OverlapHelper.RangePossibleRaiseRangeToInitialPot == null || !OverlapHelper.RangePossibleRaiseRangeToInitialPot.Overlaps(other.OverlapHelper.RangePossibleRaiseRangeToInitialPot, 0d)))
				return false;

			if (OverlapHelper.PossibleBetAmountToInitialPotRange != null && (other.OverlapHelper.PossibleBetAmountToInitialPotRange == null || !OverlapHelper.PossibleBetAmountToInitialPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToInitialPotRange, 0d)))
				return false;

			if (OverlapHelper.PossibleCallRangeToPrevActionRange != null && (other.OverlapHelper.PossibleCallRangeToPrevActionRange == null || !OverlapHelper.PossibleCallRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPrevActionRange, 0d)))
				return false;

			if (OverlapHelper.PossibleRaiseRangeToPrevActionRange != null && (other.OverlapHelper.PossibleRaiseRangeToPrevActionRange == null || !OverlapHelper.PossibleRaiseRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPrevActionRange, 0d)))
				return false;

			if (OverlapHelper.PossibleBetAmountToPrevActionRange != null && (other.OverlapHelper.PossibleBetAmountToPrevActionRange == null || !OverlapHelper.PossibleBetAmountToPrevActionRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPrevActionRange, 0d)))
				return false;

			// Straddle and limp flags follow the same null-means-unconstrained rule as the flags
			// above.
			if (OverlapHelper.PostedStraddle != null && other.OverlapHelper.PostedStraddle != OverlapHelper.PostedStraddle) return false;
			if (OverlapHelper.NotPostedStraddle != null && other.OverlapHelper.NotPostedStraddle != OverlapHelper.NotPostedStraddle) return false;
			if (OverlapHelper.IsLimp != null && OverlapHelper.IsLimp != other.OverlapHelper.IsLimp) return false;
			if (OverlapHelper.IsNotLimp != null && OverlapHelper.IsNotLimp != other.OverlapHelper.IsNotLimp) return false;
			if (OverlapHelper.HadLimpOpp != null && other.OverlapHelper.HadLimpOpp != OverlapHelper.HadLimpOpp) return false;

			// Reached only when every constraint set on this side is matched by other.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Produces for example "Player Raise (2)" when two parameters are set; with none, the
			// null part interpolates to an empty string and leaves a trailing space.
			return $"{(IsPlayersAction ? "Player" : "Villain")} {Type} {(Pars.Count > 0 ? $"({Pars.Count})" : null)}";
		}
	}
}
