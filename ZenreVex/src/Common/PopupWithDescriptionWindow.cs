using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// A popup window showing its content with a description under it; without a description only
    /// the content. The content takes the height the description leaves, so a scrolling content
    /// scrolls when the window is kept low.
    /// </summary>
    public class PopupWithDescriptionWindow : PopupWindow
    {
        public PopupWithDescriptionWindow(UIElement content, UIElement description) : base(5, 5)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(content);
            if (description != null)
            {
                if (description is FrameworkElement element)
                    element.Margin = new Thickness(0, 8, 0, 0);
                Grid.SetRow(description, 1);
                grid.Children.Add(description);
            }
            Content = grid;
            EnableRootScrollViewer = false;
        }
    }
}
