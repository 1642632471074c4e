using System.Windows.Controls;

namespace Common
{
    public static class StackPanelExtensions
    {
        /// <summary>
        /// Adds a horizontal stack panel to the panel and returns it.
        /// </summary>
        public static StackPanel AddHorizontalStackPanel(this Panel panel)
        {
            var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(stackPanel);
            return stackPanel;
        }
    }
}
