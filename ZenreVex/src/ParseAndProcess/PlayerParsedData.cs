namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player as read from the seat lines of a hand history.
    /// </summary>
    public class PlayerParsedData
    {
        public int SeatNmb;
        public string Nickname;
        public double Stacksize;
        public bool IsHero;
    }
}
