namespace JalriVo.LiveActions
{
	/// <summary>
	/// A seat showed its pocket cards during the hand, e.g. "AhKd".
	/// </summary>
	public class ShowedCardsLive : ILiveAction
	{
		public int SeatNmb;
		public string PoketCards;

		public ILiveAction Clone()
		{
			return new ShowedCardsLive
			{
				SeatNmb = this.SeatNmb,
				PoketCards = this.PoketCards,
			};
		}
	}
}
