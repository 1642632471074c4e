using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class NotesOnStatSavedEventArgs
    {
        public NicknameRoom Player;

        /// <summary>
        /// The filter of the stat whose note changed.
        /// </summary>
        public int FilterId;

        /// <summary>
        /// The player's notes as saved.
        /// </summary>
        public PlayerNotes PlayerNotes;
    }
}
