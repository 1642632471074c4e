using System;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One note on a player, filed under a note group.
    /// </summary>
    [Serializable]
    public class Note
    {
        public Guid NoteGroupId;

        public string NoteGroupName;

        /// <summary>
        /// Id of the filter whose stat the note is written on; 0 for a note on no stat.
        /// </summary>
        public int FilterId;

        public NoteBoxData NoteBoxData;
    }
}
