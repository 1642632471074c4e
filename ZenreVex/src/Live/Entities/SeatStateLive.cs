namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A seat as the table shows it during a live hand. Seats are numbered from 0.
    /// </summary>
    public class SeatStateLive
    {
        public int SeatNmb;

        /// <summary>
        /// Chips the seat has bet on the current street.
        /// </summary>
        public double BetAmount;

        /// <summary>
        /// The seat's last action on the current street; null before it acted. In a state read
        /// from the table only a fold needs to be given here, the other actions follow from the
        /// bet amounts.
        /// </summary>
        public ActionDataLive LastAction;
    }
}
