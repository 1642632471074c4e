using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What the import keeps of a hand history: its room, game number, date, the text itself and
    /// the players' preflop facts for the base statistics.
    /// </summary>
    public class HandLightParseResult
    {
        public Rooms Room;
        public long GameNumber;
        public DateTime? DatePlayed;
        public string HH;
        public List<PlayerLightParseData> PlayersParseData = new List<PlayerLightParseData>();
    }
}
