using System;

namespace ZenreVex.Model
{
	/// <summary>
	/// Made-hand flags of a player's hand on one street. A hand-strength cell matches a street when
	/// its mask shares at least one flag with the hand's mask; an empty cell mask ignores the
	/// street.
	/// </summary>
	[Flags]
	public enum HandValues : uint
	{
		TwoPair = 1u << 0,
		Trips = 1u << 1,
		Set = 1u << 2
	}
}
