using System;
using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The stored content of one note: its text as XAML, and the hands placed in it kept apart as
    /// hand histories.
    /// </summary>
    [Serializable]
    public class NoteBoxData
    {
        public string DocumentsXaml;

        /// <summary>
        /// In document order.
        /// </summary>
        public List<NotedHand> NotedHands = new List<NotedHand>();
    }
}
