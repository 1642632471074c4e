using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A grid of cells for picking a table size: the cell under the mouse and those above and left
    /// of it are marked, and a click picks the size they make.
    /// </summary>
    public class TableSizeSelectionGridViewModel : ObservableObject
    {
        private TableSize hoveredSize;

        public event EventHandler<TableSizeEventArgs> Selected;

        public TableSizeSelectionGridViewModel(int columns, int rows)
        {
            Columns = columns;
            Rows = rows;
            // Row by row: the cell in column c and row r stands for the size (c + 1) x (r + 1).
            Sizes = Enumerable.Range(1, rows)
                .SelectMany(r => Enumerable.Range(1, columns).Select(c => new TableSize(c, r)))
                .ToList();
        }

        public int Columns { get; }

        public int Rows { get; }

        public List<TableSize> Sizes { get; }

        /// <summary>
        /// The size the cell under the mouse stands for; null when the mouse is outside the grid.
        /// </summary>
        public TableSize HoveredSize
        {
            get { return hoveredSize; }
            set
            {
                hoveredSize = value;
                RaisePropertyChanged(nameof(HoveredSize));
            }
        }

        /// <summary>
        /// Whether the cell standing for the given size is inside the hovered size.
        /// </summary>
        public bool IsMarked(TableSize size)
        {
            return hoveredSize != null && size.Columns <= hoveredSize.Columns && size.Rows <= hoveredSize.Rows;
        }

        public ICommand HoverCommand => new RelayCommand<TableSize>(x => HoveredSize = x);

        public ICommand SelectCommand => new RelayCommand<TableSize>(Select, x => x != null);

        public void Select(TableSize size)
        {
            Selected?.Invoke(this, new TableSizeEventArgs { TableSize = size });
        }
    }
}
