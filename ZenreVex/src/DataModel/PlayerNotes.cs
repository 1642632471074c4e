using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The filters whose stats have a note.
        /// </summary>
        public HashSet<int> GetFilterIdsWithNotes()
        {
            return new HashSet<int>(Notes.Where(x => x.FilterId != 0).Select(x => x.FilterId));
        }

        /// <summary>
        /// True when every note, if any, is a note on a stat.
        /// </summary>
        public bool IsEmptyExceptStatNotes()
        {
            return Notes.All(x => x.FilterId != 0);
        }
    }
}
