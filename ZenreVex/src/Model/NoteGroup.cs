using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// Group that notes are filed under; a notes container shows one group.
    /// </summary>
    [Serializable]
    public class NoteGroup
    {
        public Guid Id;

        public string Title;
    }
}
