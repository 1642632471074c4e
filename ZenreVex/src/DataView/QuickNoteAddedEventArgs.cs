/*
 * Carries which player's note group got which newly added note.
 */
using System;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class QuickNoteAddedEventArgs
    {
        public NicknameRoom Player;
        public Guid NoteGroupId;
        public Note Note;
    }
}
