using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A grid column of a GridLogical; ToColumnDefinition makes the WPF column.
    /// </summary>
    public class ColumnDefinitionLogical
    {
        public double MinWidth;
        public GridLength Width = GridLength.Auto;

        public ColumnDefinition ToColumnDefinition()
        {
            return new ColumnDefinition { Width = Width, MinWidth = MinWidth };
        }
    }
}
