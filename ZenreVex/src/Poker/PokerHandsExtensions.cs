/*
 * Wraps the < and >= comparisons of PokerHands as extension methods, callable as
 * hand.LessThen(other) or hand.MoreOrEqualThen(other).
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
	public static class PokerHandsExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool LessThen(this PokerHands hand, PokerHands handToCompare)
		{
			return hand < handToCompare;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool MoreOrEqualThen(this PokerHands hand, PokerHands handToCompare)
		{
			return hand >= handToCompare;
		}
	}
}
