using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A grid row of a GridLogical; ToRowDefinition makes the WPF row.
    /// </summary>
    public class RowDefinitionLogical
    {
        public double MinHeight;
        public GridLength Height = GridLength.Auto;

        public RowDefinition ToRowDefinition()
        {
            return new RowDefinition { Height = Height, MinHeight = MinHeight };
        }
    }
}
