/*
 * Builds a square 13 by 13 grid sized to the given edge, with one centered label per cell from
 * PreflopDiagramHelper.ToPreflopCellAbbr(row, column), in Arial at the size's font size and
 * weight.
 */
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramForegroundView : Grid
    {
        /// <summary>
        /// The hand of each cell ("AKs") written in it, in the size's font.
        /// </summary>
        public PreflopDiagramForegroundView(PreflopDiagramSize size)
        {
            InitializeComponent();

            Width = size.Edge;
            Height = size.Edge;
            for (int i = 0; i < 13; i++)
            {
                // New row and column definitions default to one star each, so the 13 rows and 13
                // columns split the square edge evenly.
                RowDefinitions.Add(new RowDefinition());
                ColumnDefinitions.Add(new ColumnDefinition());
            }

            for (int row = 0; row < 13; row++)
                for (int column = 0; column < 13; column++)
                {
                    var text = new TextBlock
                    {
                        Text = PreflopDiagramHelper.ToPreflopCellAbbr(row, column),
                        FontFamily = FontProvider.ArialTypeface.FontFamily,
                        FontSize = size.CellAbbrFontSize,
                        FontWeight = size.AbbreviationFontWeight,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center
                    };
                    // The loop indexes double as grid coordinates, so each label lands in the cell
                    // it names.
                    SetRow(text, row);
                    SetColumn(text, column);
                    Children.Add(text);
                }
        }
    }
}
