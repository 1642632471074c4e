/*
 * Attached Paragraph property that makes a FlowDocument show one bound Paragraph: each change
 * clears the document's blocks and adds the new paragraph, or leaves the document empty when the
 * value is null.
 */
using System.Windows;
using System.Windows.Documents;

namespace ZenreVex.Common
{
    public class FlowDocumentHelper
    {
        public static readonly DependencyProperty ParagraphProperty =
            DependencyProperty.RegisterAttached("Paragraph", typeof(Paragraph), typeof(FlowDocumentHelper), new PropertyMetadata(null, OnParagraphChanged));

        public static Paragraph GetParagraph(DependencyObject obj)
        {
            return (Paragraph)obj.GetValue(ParagraphProperty);
        }

        public static void SetParagraph(DependencyObject obj, Paragraph value)
        {
            obj.SetValue(ParagraphProperty, value);
        }

        private static void OnParagraphChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            FlowDocument d1 = d as FlowDocument;
            d1.Blocks.Clear();
            // GetParagraph returns the value just assigned, and the earlier clear removes the old
            // paragraph before the new one is added.
            Paragraph paragraph = GetParagraph(d);
            if (paragraph != null)
                d1.Blocks.Add(paragraph);
        }
    }
}
