namespace ZenreVex.Poker
{
    /// <summary>
    /// A player: the same nickname in two rooms is two players.
    /// </summary>
    public struct NicknameRoom
    {
        public string Nickname;
        public Rooms Room;
    }
}
