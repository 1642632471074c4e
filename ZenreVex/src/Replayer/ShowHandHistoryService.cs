using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Shows a hand history in a window of its own, read-only so it can be selected and copied.
    /// </summary>
    public class ShowHandHistoryService : IShowHandHistoryService
    {
        public void ShowHandHistory(string hh, bool topMost = false)
        {
            new Window
            {
                Title = Properties.Poker.HandHistory,
                Width = 600,
                Height = 500,
                Topmost = topMost,
                Content = new TextBox
                {
                    Text = hh,
                    IsReadOnly = true,
                    FontFamily = new FontFamily("Consolas"),
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                },
            }.SetOpenInCenterMouse().Show();
        }
    }
}
