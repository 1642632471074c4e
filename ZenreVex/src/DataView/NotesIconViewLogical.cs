using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The notes icon cell: a small square in the player's colour marker, framed while he has
    /// notes, with the count of his unchecked hands in it; a click marks those hands checked.
    /// </summary>
    public class NotesIconViewLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewData data;
        private readonly StatisticsViewContext context;

        public NotesIconViewLogical(StatisticsViewData data, StatisticsViewContext context)
        {
            this.data = data;
            this.context = context;
        }

        public override FrameworkElement GetRootView()
        {
            var viewModel = new NotesIconManualViewModel(data.Player, data.GameTypeOption, context);
            var count = new TextBlock
            {
                FontSize = 9,
                Foreground = Brushes.White,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            var icon = new Border
            {
                Width = 14,
                Height = 14,
                CornerRadius = new CornerRadius(2),
                BorderBrush = Brushes.White,
                Child = count,
                ToolTip = Properties.Poker.Notes
            };

            void Show()
            {
                icon.Background = viewModel.NotesMarkerColor;
                icon.BorderThickness = new Thickness(viewModel.HasNotes ? 1 : 0);
                count.Text = viewModel.HasHandsToCheck ? viewModel.HandsToCheckCount.ToString(CultureInfo.InvariantCulture) : null;
            }

            Show();
            // The counts change on the import's threads.
            viewModel.PropertyChanged += (s, e) => DispatcherHelper.InvokeIfNotSTA(Show);
            icon.MouseLeftButtonUp += (s, e) => viewModel.ShowLastHands();

            return SetProperties(icon);
        }
    }
}
