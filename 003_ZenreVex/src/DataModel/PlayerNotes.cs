using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Every note on one player.
    /// </summary>
    [Serializable]
    public class PlayerNotes
    {
        public NicknameRoom Player;

        public List<Note> Notes = new List<Note>();
    }
}
