namespace ZenreVex.DataView
{
    using System;
    using global::Common;
    using DataModel;
    using ZenreVex.Annotations;
    using ZenreVex.Common;
    using ZenreVex.Poker;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    ///     Interaction logic for NoteManualView.xaml
    /// </summary>
    public partial class NoteManualView : UserControl
    {
        /// <summary>
        /// One cache shared by every note view in the process, since the field is static.
        /// </summary>
        public static BrushCache NotesBrushCache = new BrushCache();

        public NoteManualView(Note note, NicknameRoom player, double notesBoxWidth, double notesBoxHeight)
        {
            this.InitializeComponent();
            this.Note = note;
            this.Player = player;
            this.NoteBox.Heroname = player.Nickname;
            this.NoteBox.Width = notesBoxWidth;
            this.NoteBox.Height = notesBoxHeight;
            this.NoteBox.SetDocument(new NoteDocumentConverter(player.Nickname).Convert(note.NoteBoxData));
        }

        public Note Note { get; set; }

        public NicknameRoom Player { get; set; }

        /// <summary>
        /// Indicate if the separator should be shown.
        /// </summary>
        public bool ShowSeparator
        {
            set
            {
                this.Separator.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Writes the current editor content back into Note before returning it, so the returned
        /// object is the same instance with updated data.
        /// </summary>
        public Note GetNote()
        {
            // Needs Player set first; the converter takes the nickname. It takes the hand views out
            // of the document it saves, so the editor is given the saved note back.
            this.Note.NoteBoxData = new NoteDocumentConverter(this.Player.Nickname).Convert(this.NoteBox.Document);
            this.NoteBox.SetDocument(new NoteDocumentConverter(this.Player.Nickname).Convert(this.Note.NoteBoxData));
            return this.Note;
        }
    }
}
