/*
 * Shows a player's notes for one note group as a vertical list of editable note views, and reports
 * which notes need saving. When the control is loaded, it builds views from InitialNotes, always
 * keeps one blank view at the top for typing, and inserts quick notes raised for the same group.
 * IsLoaded stays false until every queued view has been added, so GetNotes falls back to
 * InitialNotes until then. InitialNotes, Player, NoteGroupId and NoteGroupTitle must be set before
 * the control is loaded.
 */
namespace ZenreVex.DataView
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Common;
    using DataModel;
    using ZenreVex.Common;
    using ZenreVex.Poker;
    using ZenreVex.Properties;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for NotesContainerManualView.xaml
    /// </summary>
    public partial class NotesContainerManualView
    {
        public string NoteGroupTitle { get; set; }

        public Guid NoteGroupId { get; set; }

        public NicknameRoom Player { get; set; }

        /// <summary>
        /// Holds the notes as loaded. RequiresSave compares against this list, and GetNotes returns
        /// it until IsLoaded is set.
        /// </summary>
        public List<Note> InitialNotes;

        public bool IsLoaded;

        private readonly double notesBoxWidth;

        private readonly double notesBoxHeight;

        public NotesContainerManualView(double notesBoxWidth, double notesBoxHeight)
        {
            this.InitializeComponent();
            this.notesBoxWidth = notesBoxWidth;
            this.notesBoxHeight = notesBoxHeight;
            this.Loaded += this.InitializeNotes;
        }

        private void InitializeNotes(object sender, RoutedEventArgs e)
        {
            // Unhooks itself so the views are built only once, even if the control is loaded
            // again.
            this.Loaded -= this.InitializeNotes;

            // Each initial note view is queued at Background priority. IsLoaded is queued after
            // all of them at the same priority, so it becomes true only once every note view
            // exists.
            this.InitialNotes.ForEach(x =>
                ZenreVex.Common.DispatcherHelper.Invoke(() => this.AddNoteView(x), DispatcherPriority.Background));
            ZenreVex.Common.DispatcherHelper.Invoke(() => this.IsLoaded = true, DispatcherPriority.Background);

            // This runs before the queued adds, so the blank note sits at index 0 and the initial
            // notes are appended after it.
            this.AddNoteView(this.NewNote(), 0);
            Workflow.Get<Database.PlayerNotesProvider>().QuickNoteAdded.Subscribe(0, this.Player, null, this.OnQuickNoteAdded);

            // Only popup windows save notes; the HUD's window has no helper.
            SaveNotesInWindowHelper.GetInstance(this.FindParentLogical<Window>())?.AddNotesContainer(this);
        }

        public IEnumerable<NoteManualView> NoteViews
        {
            get { return this.NotesItemsControl.Items.OfType<NoteManualView>(); }
        }

        private NoteManualView AddNoteView(Note note)
        {
            return this.AddNoteView(note, this.NotesItemsControl.Items.Count);
        }

        private NoteManualView AddQuickNoteView(Note note)
        {
            // If the top view is the blank editor, the quick note goes just below it so the blank
            // stays first.
            NoteManualView lastNoteView = this.NoteViews.FirstOrDefault();
            if (lastNoteView != null && lastNoteView.NoteBox.IsEmpty)
                return this.AddNoteView(note, 1);
            return this.AddNoteView(note, 0);
        }

        private NoteManualView AddNoteView(Note note, int newNoteViewIndex)
        {
            NoteManualView newNoteView;

            newNoteView = new NoteManualView(note, this.Player, this.notesBoxWidth, this.notesBoxHeight);

            newNoteView.NoteBox.IsEmptyChanged += this.NoteView_IsEmptyChanged;
            this.NotesItemsControl.Items.Insert(newNoteViewIndex, newNoteView);

            // The separator goes on the view above the new one. When the new view is first,
            // ElementAtOrDefault(-1) gives null, and the new view shows its own separator if
            // another view follows it.
            NoteManualView previousNoteView = this.NoteViews.ElementAtOrDefault(newNoteViewIndex - 1);
            if (previousNoteView != null)
                previousNoteView.ShowSeparator = true;
            else if (this.NoteViews.ElementAtOrDefault(newNoteViewIndex + 1) != null)
                newNoteView.ShowSeparator = true;

            newNoteView.Loaded += this.NoteView_Loaded;

            return newNoteView;
        }

        private void NoteView_Loaded(object sender, RoutedEventArgs e)
        {
            NoteManualView noteView = (NoteManualView)sender;
            noteView.NoteBox.AdjustMinWidthToHandViews();
            noteView.Loaded -= this.NoteView_Loaded;
        }

        private Note NewNote()
        {
            return new Note { NoteGroupId = this.NoteGroupId, NoteGroupName = this.NoteGroupTitle };
        }

        private void NoteView_IsEmptyChanged(NoteBox noteBox)
        {
            // Once every box has content, a fresh blank view is added at the top, so there is
            // always an empty editor.
            if (this.NoteViews.All(x => !x.NoteBox.IsEmpty))
                this.AddNoteView(this.NewNote(), 0);
        }

        public bool RequiresSave()
        {
            List<NoteManualView> nonEmptyNoteViews = this.NoteViews.Where(x => !x.NoteBox.IsEmpty).ToList();
            bool hasNotesCountBeenChanged = nonEmptyNoteViews.Count != this.InitialNotes.Count;

            if (hasNotesCountBeenChanged)
                return true;

            foreach (NoteManualView noteView in nonEmptyNoteViews)
            {
                // A clean view still counts as changed when its position among the non-empty views
                // differs from its position in InitialNotes. A note missing from InitialNotes gets
                // -1 there.
                if (!noteView.NoteBox.IsDirty && !nonEmptyNoteViews.IndexOf(noteView).Equals(this.InitialNotes.IndexOf(noteView.Note)))
                    return true;
                if (noteView.NoteBox.IsDirty)
                    return true;
            }

            return false;
        }

        public IEnumerable<Note> GetNotes()
        {
            return !this.IsLoaded ?
                this.InitialNotes :
                this.NoteViews.Where(x => !x.NoteBox.IsEmpty).Select(x => x.GetNote());
        }

        private void OnQuickNoteAdded(QuickNoteAddedEventArgs e)
        {
            if (this.NoteGroupId == e.NoteGroupId)
                this.AddQuickNoteView(e.Note);
        }
    }
}
