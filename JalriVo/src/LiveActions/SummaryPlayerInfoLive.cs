/*
 * One seat's line of a hand summary; a null or empty ShownCards counts as no cards shown.
 */
namespace JalriVo.LiveActions
{
	public class SummaryPlayerInfoLive
	{
		public int SeatNmb;
		public string ShownCards;
		public double? PotWon;
		public double? ReturnedBet;

		public bool HasShownCards
		{
			get { return !string.IsNullOrEmpty(ShownCards); }
		}
	}
}
