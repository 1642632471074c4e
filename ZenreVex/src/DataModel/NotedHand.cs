using System;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A hand placed inside a note: its hand history text and where in the note's text it stands.
    /// </summary>
    [Serializable]
    public class NotedHand
    {
        public string Hh;

        /// <summary>
        /// Offset of the hand from the start of the note's document, in document positions.
        /// </summary>
        public int OffsetIndex;
    }
}
