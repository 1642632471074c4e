/*
 * Describes a TextBlock with text and font options, either creating one or updating an existing
 * one.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class TextBlockLogical : FrameworkElementLogical
    {
        public string Text;
        public FontOptions FontOptions;

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            // The passed view must be a TextBlock, or the cast throws.
            var tb = (TextBlock)rootView;
            tb.Text = Text;
            return this.SetProperties(tb.WithFontOptions(FontOptions));
        }

        public override FrameworkElement GetRootView()
        {
            var tb = new TextBlock {Text = Text};
            return this.SetProperties(tb.WithFontOptions(FontOptions));
        }

    }
}
