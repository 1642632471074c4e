using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A notes container: the player's notes of its note group, in a box of the item's size.
    /// </summary>
    public class NotesContainerViewLogical : FrameworkElementLogical
    {
        private readonly NotesContainer notesContainer;
        private readonly StatisticsViewData data;
        private readonly Size size;

        /// <summary>
        /// The player's notes of the container's note group, the container's first notes.
        /// </summary>
        public readonly List<Note> InitialNotes;

        public NotesContainerViewLogical(NotesContainer notesContainer, StatisticsViewData data, Size size)
        {
            this.notesContainer = notesContainer;
            this.data = data;
            this.size = size;
            InitialNotes = data.PlayerNotes?.Notes.Where(x => x.NoteGroupId == notesContainer.NoteGroupId).ToList() ?? new List<Note>();
        }

        public override FrameworkElement GetRootView()
        {
            return SetProperties(new NotesContainerManualView(size.Width, size.Height)
            {
                NoteGroupId = notesContainer.NoteGroupId,
                NoteGroupTitle = notesContainer.NoteGroupTitle,
                Player = data.Player,
                InitialNotes = InitialNotes
            });
        }
    }
}
