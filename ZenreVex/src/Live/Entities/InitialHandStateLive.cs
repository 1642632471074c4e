using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A live hand as it starts: table, stakes and seats. Seats are numbered from 0.
    /// </summary>
    public class InitialHandStateLive
    {
        public long GameNumber;
        public DateTime StartDate;
        public string TableName;
        public int TableSize;
        public int DealerSeatNmb;
        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public List<InitialSeatStateLive> Seats = new List<InitialSeatStateLive>();

        public bool HasHero => Seats.Any(x => x.IsHero);

        /// <summary>
        /// Null when no seat is the hero's.
        /// </summary>
        public string Heroname => Seats.FirstOrDefault(x => x.IsHero)?.Nickname;

        /// <summary>
        /// Null for an empty seat.
        /// </summary>
        public InitialSeatStateLive FindSeat(int seatNmb)
        {
            return Seats.FirstOrDefault(x => x.SeatNmb == seatNmb);
        }

        public string GetNickname(int seatNmb)
        {
            return (FindSeat(seatNmb) ?? throw new InvalidOperationException($"Seat #{seatNmb} is empty")).Nickname;
        }
    }
}
