using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Small label a HandView shows on a hand the user marked.
    /// </summary>
    public class MarkedHandLabelView : Border
    {
        public MarkedHandLabelView()
        {
            CornerRadius = new CornerRadius(2);
            Padding = new Thickness(4, 0, 4, 0);
            Background = "#FFFFA000".ToBrush();
            Child = new TextBlock
            {
                Text = Properties.MainWindow.MarkedHand,
                FontSize = 10,
                Foreground = Brushes.Black,
            };
        }
    }
}
