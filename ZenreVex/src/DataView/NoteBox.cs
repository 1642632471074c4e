/*
 * Hosts editable note text in which hands of play can be dropped or inserted as HandView controls
 * sitting inline in the flowing text. Drops, key presses and mouse presses are caught through the
 * box's own and preview events to set IsDirty and recompute IsEmpty. Changes to IsEmpty are passed
 * on to listeners through the IsEmptyChanged event. Every inserted HandView widens the box once it
 * has loaded, so that wide hands are not clipped by the document page width.
 */
#region

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

#endregion

namespace ZenreVex.DataView
{
    public class NoteBox : RichTextBox
    {
        public NoteBox()
        {
            KeyUp += NoteBox_KeyUp;
            KeyDown += NoteBox_KeyDown;
            // The editor handles drag and drop and mouse down itself, so the box listens before it.
            PreviewDrop += NoteBox_Drop;
            PreviewDragOver += NoteBox_DragOver;
            PreviewMouseDown += NoteBox_MouseDown;
        }

        #region Freezed group

        /// <summary>
        /// Set by a drop, a key down or a mouse down; nothing in this class clears it, so the owner
        /// has to reset it after saving.
        /// </summary>
        public bool IsDirty;

        #endregion

        #region dependency properties

        /// <summary>
        /// Defaults to true, so a new box counts as empty until text is typed, a hand is inserted
        /// or SetDocument finds content.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register(nameof(IsEmpty),
            typeof(bool), typeof(NoteBox), new PropertyMetadata(true, OnIsEmptyChanged));

        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        /// <summary>
        /// Passed to every HandView this box creates, so it has to be set before hands are inserted
        /// to reach them.
        /// </summary>
        public static readonly DependencyProperty HeronameProperty = DependencyProperty.Register(nameof(Heroname),
            typeof(string), typeof(NoteBox), new PropertyMetadata(null));

        public string Heroname
        {
            get { return (string)GetValue(HeronameProperty); }
            set { SetValue(HeronameProperty, value); }
        }

        #endregion

        #region events

        /// <summary>
        /// Receives the box itself so that one handler can serve several boxes.
        /// </summary>
        public event Action<NoteBox> IsEmptyChanged;

        /// <summary>
        /// Gets the first paragraph or creates new and adds it to document blocks if there is no paragraph in document
        /// </summary>
        public Paragraph RootPar
        {
            get
            {
                var par = Document.Blocks.OfType<Paragraph>().FirstOrDefault();
                if (par == null)
                {
                    par = new Paragraph();
                    Document.Blocks.Add(par);
                }

                return par;
            }
        }

        #endregion

        private void NoteBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void NoteBox_Drop(object sender, DragEventArgs e)
        {
            var hand = e.GetDragData<Hand>();
            if (hand != null)
            {
                // Snaps to the nearest position under the mouse and steps one insertion position
                // forward; at the end of the content this gives null, which makes InsertHand
                // append to the first paragraph.
                var pointer = GetPositionFromPoint(e.GetPosition(this), true).GetNextInsertionPosition(LogicalDirection.Forward);
                InsertHand(hand, pointer);

                IsDirty = true;
            }
        }

        private void NoteBox_DragOver(object sender, DragEventArgs e)
        {
            // Marking the event handled keeps the editor's own drag handling from replacing these
            // effects and refusing the drop.
            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        /// <summary>
        /// Inserts Hand after given text pointer
        /// </summary>
        /// <param name="hand">Hand to insert</param>
        /// <param name="pointer">Text pointer to insert after</param>
        public void InsertHand(Hand hand, TextPointer pointer)
        {
            var handView = new HandView(hand, Heroname);
            var run = new Run();
            // Pointer inside an inline such as a Run: the hand goes directly after that inline,
            // and the caret does not move.
            if (pointer != null && pointer.Paragraph != null && pointer.Parent is Inline)
                pointer.Paragraph.Inlines.InsertAfter(pointer.Parent as Inline, new InlineUIContainer(handView));
            else if (pointer == null || pointer.Paragraph == null)
            {
                // No pointer, or no paragraph at the pointer: an empty run, a line break and the
                // hand are appended to the first paragraph, and the caret goes into the empty run
                // so typing starts on a line above the hand.
                RootPar.Inlines.Add(run);
                RootPar.Inlines.Add(new LineBreak());
                RootPar.Inlines.Add(new InlineUIContainer(handView));
                this.Focus();
                CaretPosition = run.ContentStart;
            }
            else if (!(pointer.Parent is Inline))
            {
                // Pointer directly in a paragraph: the same run, break and hand sequence is
                // appended to the end of that paragraph.
                pointer.Paragraph.Inlines.Add(run);
                pointer.Paragraph.Inlines.Add(new LineBreak());
                // Adding a UIElement to an inline collection wraps it in an InlineUIContainer.
                pointer.Paragraph.Inlines.Add(handView);
                this.Focus();
                CaretPosition = run.ContentStart;
            }

            // The width adjustment waits for Loaded because the view can only be measured once it
            // is in the visual tree.
            handView.Loaded += NoteBoxHandView_Loaded;
            handView.MouseEnter += HandView_MouseEnter;

            IsEmpty = false;
        }

        private void HandView_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Unsubscribes first, so each view triggers the width adjustment only once even if it is
        /// loaded again.
        /// </summary>
        private void NoteBoxHandView_Loaded(object sender, RoutedEventArgs e)
        {
            ((HandView)sender).Loaded -= NoteBoxHandView_Loaded;
            AdjustMinWidthToHandViews();
        }

        /// <summary>
        /// Sets caret after first <see cref="Block"/> of document and focuses
        /// </summary>
        public void SetCaretAfterFirstBlock()
        {
            DispatcherHelper.Invoke(() => { this.Focus(); }, DispatcherPriority.Input);
            CaretPosition = Document.Blocks.FirstBlock.Cast<Paragraph>().Inlines.FirstInline.ContentEnd;
        }

        /// <summary>
        /// Sets caret before first inline of document and focuses
        /// </summary>
        public void SetCaretBeforeFirstBlock()
        {
            Paragraph par;
            DispatcherHelper.Invoke(() => { this.Focus(); }, DispatcherPriority.Input);
            // Does nothing when there are no blocks or when the first block is not a paragraph.
            par = Document.Blocks.FirstBlock as Paragraph;
            if (par == null)
                return;
            if (par.Inlines.FirstInline != null)
            {
                CaretPosition = par.Inlines.FirstInline.ElementStart;
            }
            else
            {
                CaretPosition = par.ContentStart;
            }
        }

        private void NoteBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Key down comes before the key's text reaches the document, so this reflects the
            // content as it was before the current keystroke.
            IsEmpty = Document.IsEmpty(2);
            IsDirty = true;
        }

        #region Private static group

        public void AdjustMinWidthToHandViews()
        {
            // Only hands in the first paragraph are measured.
            foreach (
                var handView in RootPar.Inlines.OfType<InlineUIContainer>().Where(x => x.Child is HandView))
            {
                var child = handView.Child as HandView;

                child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                // Measured without limits so the width is the view's full natural width, plus 15
                // as a margin; MinWidth only ever grows, so a 300-wide hand on a box with MinWidth
                // 0 gives 315.
                this.MinWidth = Math.Max(this.MinWidth, child.DesiredSize.Width + 15);
            }

            Document.MinPageWidth = this.MinWidth;
            // A NaN page width means auto, so it is set outright; otherwise it is only raised.
            if (Double.IsNaN(Document.PageWidth))
                Document.PageWidth = this.MinWidth;
            else
                Document.PageWidth = Math.Max(this.MinWidth, Document.PageWidth);

            // Keeps the maximum page width from falling below the new minimum.
            Document.MaxPageWidth = Math.Max(Document.MaxPageWidth, Document.MinPageWidth);
        }

        public void RaiseIsEmptyChanged()
        {
            IsEmptyChanged?.Invoke(this);
        }

        /// <summary>
        /// WPF calls this on a change of IsEmpty; it hands the change on to the IsEmptyChanged
        /// event.
        /// </summary>
        private static void OnIsEmptyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
                (sender as NoteBox).RaiseIsEmptyChanged();
        }

        public bool GetIsEmpty()
        {
            return Document.IsEmpty(2);
        }

        public FlowDocument SetDocument(FlowDocument doc)
        {
            Document = doc;
            // Recomputed right away so that listeners see the state of the new document without
            // waiting for a key press.
            IsEmpty = doc.IsEmpty(2);

            return doc;
        }

        #endregion

        private void NoteBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press counts as an edit, even one that only moves the caret.
            IsDirty = true;
        }
    }
}
