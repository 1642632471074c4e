using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Puts the stat note marker in the top right corner of a filter stat cell once the cell is in
    /// its stats table grid, shown while the player has a note on the cell's filter. A cell drawn
    /// again gets a new controller, which takes the place of the old one and its marker.
    /// </summary>
    public class StatNoteMarkerVisibilityController
    {
        public static readonly DependencyProperty StatNoteMarkerVisibilityControllerProperty =
            DependencyProperty.RegisterAttached("StatNoteMarkerVisibilityController", typeof(StatNoteMarkerVisibilityController), typeof(StatNoteMarkerVisibilityController),
                new PropertyMetadata(null, (d, e) =>
                {
                    (e.OldValue as StatNoteMarkerVisibilityController)?.Detach();
                    (e.NewValue as StatNoteMarkerVisibilityController)?.Attach();
                }));

        private readonly FrameworkElement cell;
        private readonly StatisticsViewData data;
        private readonly int filterId;
        private readonly int row, col, mainRow, mainCol;
        private FrameworkElement marker;

        /// <summary>
        /// Row and col are the cell's top left grid position, mainRow and mainCol its bottom right
        /// one.
        /// </summary>
        public StatNoteMarkerVisibilityController(FrameworkElement cell, StatisticsViewData data, int filterId, int row, int col, int mainRow, int mainCol)
        {
            this.cell = cell;
            this.data = data;
            this.filterId = filterId;
            this.row = row;
            this.col = col;
            this.mainRow = mainRow;
            this.mainCol = mainCol;
        }

        public static StatNoteMarkerVisibilityController GetStatNoteMarkerVisibilityController(DependencyObject obj)
        {
            return (StatNoteMarkerVisibilityController)obj.GetValue(StatNoteMarkerVisibilityControllerProperty);
        }

        public static void SetStatNoteMarkerVisibilityController(DependencyObject obj, StatNoteMarkerVisibilityController value)
        {
            obj.SetValue(StatNoteMarkerVisibilityControllerProperty, value);
        }

        private void Attach()
        {
            if (cell.IsLoaded)
                AddMarker();
            else
                cell.Loaded += OnCellLoaded;
        }

        private void Detach()
        {
            cell.Loaded -= OnCellLoaded;
            (marker?.Parent as Panel)?.Children.Remove(marker);
            marker = null;
        }

        private void OnCellLoaded(object sender, RoutedEventArgs e)
        {
            cell.Loaded -= OnCellLoaded;
            AddMarker();
        }

        private void AddMarker()
        {
            var grid = cell.FindParent<Grid>();
            if (grid == null || marker != null)
                return;

            marker = new StatNoteMarkerViewLogical
            {
                Player = data.Player,
                FilterId = filterId,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right
            }.SetColumnRow(col, row, mainCol - col + 1, mainRow - row + 1).GetRootView();
            marker.Visibility = data.FilterIdsWithNotes?.Contains(filterId) == true ? Visibility.Visible : Visibility.Collapsed;
            grid.Children.Add(marker);
        }
    }
}
