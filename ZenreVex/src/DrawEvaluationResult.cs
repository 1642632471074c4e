namespace ZenreVex
{
	/// <summary>
	/// Draws a player holds on the flop or turn. GutshotOut is the rank (1 to 14, 1 being a low
	/// ace) that completes a gutshot, 0 when there is none.
	/// </summary>
	public class DrawEvaluationResult
	{
		public bool FlushDraw;
		/// <summary>
		/// Backdoor flush draw: a suited hand with one board card of its suit.
		/// </summary>
		public bool Backdoor;
		/// <summary>
		/// The flush draw is drawn with the ace of its suit.
		/// </summary>
		public bool AhighInFDro;
		/// <summary>
		/// Open-ended straight draw, or two gutshots with different outs.
		/// </summary>
		public bool StraightDraw;
		public bool Gutshot;
		public int GutshotOut;
	}
}
