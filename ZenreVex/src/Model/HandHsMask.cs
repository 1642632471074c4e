namespace ZenreVex.Model
{
	/// <summary>
	/// One player's hand in a hand: the made-hand flags and the board texture flags of each street,
	/// compared by HandStrengthAnalyzer with the masks of a hand-strength cell. A street that was
	/// not reached keeps empty masks.
	/// </summary>
	public struct HandHsMask
	{
		public HandValues FlopHandValueMask;
		public HandValues TurnHandValueMask;
		public HandValues RiverHandValueMask;

		public FlopBoard FlopBoardMask;
		public TurnBoard TurnBoardMask;
		public RiverBoard RiverBoardMask;
	}
}
