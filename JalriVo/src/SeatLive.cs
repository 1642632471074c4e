namespace JalriVo
{
	/// <summary>
	/// A seat as the hand starts.
	/// </summary>
	public class SeatLive
	{
		public int SeatNmb;
		public string Nickname;
		public double Stacksize;
		public bool IsDealer;
		public bool PostedSmallBlind;
		public bool PostedBigBlind;
		public bool PostedStraddle;
		public bool IsHero;
		public string PocketCards;
	}
}
