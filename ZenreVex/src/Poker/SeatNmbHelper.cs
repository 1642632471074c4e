namespace ZenreVex.Poker
{
    public static class SeatNmbHelper
    {
        /// <summary>
        /// The seat (1 to tableSize) that seatNmb is drawn at when the table is turned by offset
        /// seats, going round: on a 6-max table seat 2 turned by 3 is drawn at seat 5.
        /// </summary>
        public static int Offset(int seatNmb, int tableSize, int offset)
        {
            if (tableSize <= 0)
                return seatNmb;

            return ((seatNmb - 1 - offset) % tableSize + tableSize) % tableSize + 1;
        }
    }
}
