/*
 * Converts between a note's FlowDocument and a stored NoteBoxData that holds XAML text plus a list
 * of hands, each as hand history text and a character offset. Saving records every HandView's
 * offset and history, then removes those views from the given document before writing it as XAML,
 * so the XAML holds only the text. Loading parses the XAML back and reinserts each hand at its
 * stored offset. The hero name given to the constructor goes to every HandView the converter
 * creates.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;

#endregion

namespace ZenreVex.DataView
{
    public class NoteDocumentConverter : IConverter<NoteBoxData, FlowDocument>,
        IConverter<FlowDocument, NoteBoxData>
    {
        private readonly string heroname;

        public NoteDocumentConverter(string heroname)
        {
            this.heroname = heroname;
        }

        public FlowDocument Convert(NoteBoxData data)
        {
            FlowDocument doc = new FlowDocument();
            if (data != null)
            {
                // XamlReader.Parse throws when the text is not valid XAML.
                doc = (FlowDocument)XamlReader.Parse(data.DocumentsXaml);

                foreach (var notedHand in data.NotedHands)
                {
                    // Hands whose history does not yield a Hand are skipped, and the rest of the
                    // note still loads.
                    var hand = Hand.FromHandHistory(new StringBuilder(notedHand.Hh), null, null, null, false, false);
                    if (hand != null)
                    {
                        InsertHand(doc, notedHand.OffsetIndex, hand);
                    }
                }

                return doc;
            }
            else
            {
                return doc;
            }
        }

        public NoteBoxData Convert(FlowDocument doc)
        {
            // Removal waits until the loops are done, because removing inlines while they are
            // being enumerated would throw.
            var parsToRemove = new List<Tuple<Paragraph, Inline>>();

            var data = new NoteBoxData();

            foreach (
                var par in
                    doc.Blocks.OfType<Paragraph>()
                )
            {
                foreach (InlineUIContainer handView in par.Inlines.OfType<InlineUIContainer>())
                {
                    {
                        if ((handView.Child as HandView) == null)
                            continue;

                        // The offset is taken while every hand is still in the document, and hands
                        // are listed in document order, so on loading each later offset is
                        // resolved against a document that already holds the earlier hands.
                        data.NotedHands.Add(new NotedHand
                        {
                            Hh = (handView.Child as HandView).Hand.HH.ToString(),
                            OffsetIndex = doc.ContentStart.GetOffsetToPosition(handView.ContentStart)
                        });

                        // The document passed in loses its hand views, so a caller that is still
                        // showing it must give it back its hands itself.
                        parsToRemove.Add(new Tuple<Paragraph, Inline>(par, handView));
                    }
                }
            }

            foreach (var tuple in parsToRemove)
            {
                tuple.Item1.Inlines.Remove(tuple.Item2);
            }

            data.DocumentsXaml = XamlWriter.Save(doc);

            return data;
        }

        private void InsertHand(FlowDocument doc, int offset, Hand hand)
        {
            // GetPositionAtOffset returns null when the offset lies beyond the content, which
            // sends the hand to the end of the first paragraph.
            var pointer = doc.ContentStart.GetPositionAtOffset(offset);
            if (pointer != null && pointer.Paragraph != null && pointer.Parent is Inline)
                pointer.Paragraph.Inlines.InsertAfter(pointer.Parent as Inline, new InlineUIContainer(new HandView(hand, heroname)));
            else if (pointer == null || pointer.Paragraph == null)
            {
                var par = GetRootParagraph(doc);
                par.Inlines.Add(new InlineUIContainer(new HandView(hand, heroname)));
            }
            else if (!(pointer.Parent is Inline))
            {
                // Unlike NoteBox.InsertHand, no empty run or line break is added and no caret is
                // set.
                pointer.Paragraph.Inlines.Add(new HandView(hand, heroname));
            }
        }

        private Paragraph GetRootParagraph(FlowDocument doc)
        {
            Paragraph par = doc.Blocks.OfType<Paragraph>().FirstOrDefault();
            if (par == null)
            {
                par = new Paragraph();

                doc.Blocks.Add(par);
            }

            return par;
        }
    }
}
