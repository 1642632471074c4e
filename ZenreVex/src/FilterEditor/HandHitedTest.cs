using ZenreVex.ParseAndProcess;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// A stored hand that hit a tested filter, and the player who hit it.
	/// </summary>
	public class HandHitedTest
	{
		public HandHitedTest(Hand hand, string hitedPlayer)
		{
			Hand = hand;
			HitedPlayer = hitedPlayer;
		}

		public Hand Hand { get; }

		public string HitedPlayer { get; }
	}
}
