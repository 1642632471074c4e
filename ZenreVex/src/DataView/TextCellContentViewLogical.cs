using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A text cell, coloured by the stat data it is given when it has colour ranges.
    /// </summary>
    public class TextCellContentViewLogical : TextBlockLogical
    {
        private readonly TextCellContent content;

        /// <summary>
        /// The data's StatData is the stat of the filter the colours depend on.
        /// </summary>
        public TextCellContentViewLogical(TextCellContent content, StatisticsViewData data, StatisticsViewContext context)
        {
            this.content = content;
            Text = content.Text;
            // Cloned so the colour set below never changes the cell's options or the default.
            FontOptions = (content.FontOptions ?? FontOptions.Default).Clone();
            VerticalAlignment = content.VerticalAlignment;
            HorizontalAlignment = content.HorizontalAlignment;

            if (content.ColorRanges != null && content.ColorRanges.Count > 0)
                FontOptions.Foreground = ColorRangesHelper.GetColor(content.ColorRanges, data.StatData?.StatValueDouble()) ?? FontOptions.Foreground;
        }

        public override FrameworkElement GetRootView()
        {
            var root = (TextBlock)base.GetRootView();
            root.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            root.LineHeight = root.FontSize;
            return root;
        }

        public override string ToString()
        {
            return $"{content.Text} [T]";
        }
    }
}
