/*
 * Maps a fold, call or raise by a blind facing a button steal to the matching required stats,
 * either as a pair or as the single big blind or small blind stat. The static constructor fills
 * the three read-only pairs once, big blind first and small blind second, and the getters hand out
 * those same shared instances. Any other action type throws InvalidOperationException naming the
 * action.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	public static class RequiredStatsHelper
	{
		/// <summary>
		/// Each collection holds exactly two stats, set in the static constructor, and callers
		/// cannot add or remove items through it.
		/// </summary>
		public static readonly ReadOnlyCollection<RequiredStats> FoldToStealStats;

		public static readonly ReadOnlyCollection<RequiredStats> CallToStealStats;

		public static readonly ReadOnlyCollection<RequiredStats> RaiseToStealStats;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ReadOnlyCollection<RequiredStats> GetBlindsVsStealStats(ActionTypes actionType)
		{
			if (actionType == ActionTypes.Fold)
			{
				return FoldToStealStats;
			}
			if (actionType == ActionTypes.Call)
			{
				return CallToStealStats;
			}
			if (actionType == ActionTypes.Raise)
			{
				return RaiseToStealStats;
			}
			throw new InvalidOperationException("No blinds vs steal stats for action " + actionType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RequiredStats GetBlindsVsStealBbStat(ActionTypes actionType)
		{
			if (actionType == ActionTypes.Fold)
			{
				return RequiredStats.FoldToStealBBvsBTN;
			}
			if (actionType == ActionTypes.Call)
			{
				return RequiredStats.CallToStealBBvsBTN;
			}
			if (actionType == ActionTypes.Raise)
			{
				return RequiredStats.RaiseToStealBBvsBTN;
			}
			throw new InvalidOperationException("No blinds vs steal BB for action " + actionType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RequiredStats GetBlindsVsStealSbStat(ActionTypes actionType)
		{
			if (actionType == ActionTypes.Fold)
			{
				return RequiredStats.FoldToStealSBvsBTN;
			}
			if (actionType == ActionTypes.Call)
			{
				return RequiredStats.CallToStealSBvsBTN;
			}
			if (actionType == ActionTypes.Raise)
			{
				return RequiredStats.RaiseToStealSBvsBTN;
			}
			throw new InvalidOperationException("No blinds vs steal SB for action " + actionType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RequiredStatsHelper()
		{
			FoldToStealStats = new ReadOnlyCollection<RequiredStats>(new RequiredStats[2]
			{
				RequiredStats.FoldToStealBBvsBTN,
				RequiredStats.FoldToStealSBvsBTN
			});
			CallToStealStats = new ReadOnlyCollection<RequiredStats>(new RequiredStats[2]
			{
				RequiredStats.CallToStealBBvsBTN,
				RequiredStats.CallToStealSBvsBTN
			});
			RaiseToStealStats = new ReadOnlyCollection<RequiredStats>(new RequiredStats[2]
			{
				RequiredStats.RaiseToStealBBvsBTN,
				RequiredStats.RaiseToStealSBvsBTN
			});
		}
	}
}
