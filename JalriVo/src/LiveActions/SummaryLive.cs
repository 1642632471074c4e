using System.Collections.Generic;
using System.Linq;

namespace JalriVo.LiveActions
{
	/// <summary>
	/// The end of a hand: final pot and, per seat, shown cards, winnings and returned bets.
	/// </summary>
	public class SummaryLive : ILiveAction
	{
		public double FinalPot;
		public List<SummaryPlayerInfoLive> SummaryPlayerInfos = new List<SummaryPlayerInfoLive>();

		public bool HasShowdown
		{
			get { return SummaryPlayerInfos.Any(x => x.HasShownCards); }
		}

		public SummaryPlayerInfoLive FindPlayerInfo(int seatNmb)
		{
			return SummaryPlayerInfos.FirstOrDefault(x => x.SeatNmb == seatNmb);
		}

		public ILiveAction Clone()
		{
			return new SummaryLive
			{
				FinalPot = FinalPot,
				SummaryPlayerInfos = SummaryPlayerInfos.Select(x => new SummaryPlayerInfoLive
				{
					SeatNmb = x.SeatNmb,
					ShownCards = x.ShownCards,
					PotWon = x.PotWon,
					ReturnedBet = x.ReturnedBet
				}).ToList()
			};
		}
	}
}
