/*
 * Maps each supported RequiredStats value to a StatBuilder chain. The chain starts with a
 * villain's raise from the button, marked as the first non-fold action on the street. It then adds
 * the player's fold, call or raise from the small or big blind. The builder itself is returned, so
 * callers can rename or reshape it before calling Build.
 */
using ZenreVex.Poker;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using Newtonsoft.Json;

namespace ZenreVex.Model
{
	public class RequiredStatsBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static StatBuilder Build(RequiredStats stat)
		{
			switch (stat)
			{
				case RequiredStats.FoldToStealBBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerFolds.FromBB;
				case RequiredStats.FoldToStealSBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerFolds.FromSB;
				case RequiredStats.CallToStealBBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerCalls.FromBB;
				case RequiredStats.CallToStealSBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerCalls.FromSB;
				case RequiredStats.RaiseToStealBBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerRaises.FromBB;
				case RequiredStats.RaiseToStealSBvsBTN:
					return StatBuilder.Create()
						.VillainRaises.FirstNonFoldAction.FromBTN.PlayerRaises.FromSB;
				// Any value not listed above throws NotImplementedException instead of returning a
				// builder.
				default:
					throw new System.NotImplementedException($"Building required stat {stat} is not implemented");
			}
		}
	}
}
