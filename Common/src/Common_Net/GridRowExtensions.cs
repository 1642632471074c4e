using System.Windows;
using System.Windows.Controls;
using Common;

namespace Common_Net
{
    public static class GridRowExtensions
    {
        /// <summary>
        /// Appends a row sized to its content and returns the grid.
        /// </summary>
        public static Grid AddRowAutoHeight(this Grid grid)
        {
            return grid.AddRow(GridUnitType.Auto, 1);
        }

        public static Grid AddRowsAutoHeight(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.AddRowAutoHeight();
            return grid;
        }
    }
}
