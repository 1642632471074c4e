/*
 * Holds a live hand's table, stakes and seats before the first action, and finds seats by role or
 * by number. The dealer, big blind and straddle getters use First, so they throw when no seat
 * carries that flag, while Hero returns null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
	/// <summary>
	/// The state of a live hand before the first action: table, stakes and seats.
	/// </summary>
	public class StartHandLive
	{
		public long GameNumber;
		public DateTime Date;
		public string TableName;
		public int TableSize;
		public Currency Currency;
		public double SBAmount;
		public double BBAmount;
		public double Ante;
		public double Straddle;
		public bool IsTourney;
		public List<SeatLive> Seats = new List<SeatLive>();

		public bool HasStraddle
		{
			get { return Seats.Any(x => x.PostedStraddle); }
		}

		public bool HasHero
		{
			get { return Seats.Any(x => x.IsHero); }
		}

		public SeatLive Hero
		{
			get { return Seats.FirstOrDefault(x => x.IsHero); }
		}

		public int GetDealerSeatNmb()
		{
			// When several seats carry the flag, the first one in Seats wins.
			return Seats.First(x => x.IsDealer).SeatNmb;
		}

		public int GetBigBlindSeatNmb()
		{
			return Seats.First(x => x.PostedBigBlind).SeatNmb;
		}

		public SeatLive GetStraddlePoster()
		{
			return Seats.First(x => x.PostedStraddle);
		}

		public SeatLive GetPlayer(int seatNmb)
		{
			// An unknown seat number throws InvalidOperationException here, so GetNickname throws
			// it too.
			var seat = Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);
			if (seat == null)
				throw new InvalidOperationException($"Seat #{seatNmb} not found.");
			return seat;
		}

		public string GetNickname(int seatNmb)
		{
			return GetPlayer(seatNmb).Nickname;
		}
	}
}
