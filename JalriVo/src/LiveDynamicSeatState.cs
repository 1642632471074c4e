namespace JalriVo
{
	/// <summary>
	/// What one seat has done so far on the current street.
	/// </summary>
	public class LiveDynamicSeatState
	{
		public int SeatNmb;
		public string Nickname;
		public ActionType? LastActionOnStreet;
		public double BetAmount;
	}
}
