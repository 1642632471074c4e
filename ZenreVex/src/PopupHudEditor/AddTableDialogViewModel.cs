/*
 * Lets a user add a table to the hud, either by picking a size on a 16 by 12 grid or by reusing a
 * recently picked size. A grid pick reaches TableSizeDialog_Selected. That handler records a new
 * size at the front of LastTableSizes, trims the list to maxLastTableSizes, saves it to the shared
 * config and then adds the table. The recent-size commands skip this bookkeeping and go straight
 * to AddTable.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class AddTableDialogViewModel : ObservableObject
    {
        private readonly IAddTable hud;

        /// <summary>
        /// Upper bound on the length of LastTableSizes, enforced each time a new size is picked
        /// from the grid.
        /// </summary>
        private int maxLastTableSizes;

        public ICommand AddFirstPreviousTableCommand { get; set; }
        public ICommand AddSecondPreviousTableCommand { get; set; }

        private TableSizeSelectionGridViewModel _tableSizeDialog;

        public TableSizeSelectionGridViewModel TableSizeDialog
        {
            get => _tableSizeDialog;
            set
            {
                _tableSizeDialog = value;
                RaisePropertyChanged(nameof(TableSizeDialog));
            }
        }

        private ObservableCollection<TableSize> _lastTableSizes;

        public ObservableCollection<TableSize> LastTableSizes
        {
            get => _lastTableSizes;
            set
            {
                _lastTableSizes = value;
                RaisePropertyChanged(nameof(LastTableSizes));
            }
        }

        public RelayCommand<TableSize> AddLastTableSizeCommand { get; set; }

        /// <summary>
        /// The picking grid goes up to 16 columns by 12 rows; the last sizes are read from the
        /// config.
        /// </summary>
        public AddTableDialogViewModel(IAddTable hud, int maxLastTableSizes = 2)
        {
            this.hud = hud;
            this.maxLastTableSizes = maxLastTableSizes;
            LastTableSizes = new ObservableCollection<TableSize>(ConfigPopupHudEditor.I.LastAddedTableSizes.Take(maxLastTableSizes));
            TableSizeDialog = new TableSizeSelectionGridViewModel(16, 12);
            TableSizeDialog.Selected += TableSizeDialog_Selected;
            AddLastTableSizeCommand = new RelayCommand<TableSize>(OnAddLastTableSizeCommand, x => x != null);
            // Both commands index LastTableSizes directly; their can-execute checks on Count keep
            // index 0 and index 1 in range.
            AddFirstPreviousTableCommand = new RelayCommand(() => OnAddLastTableSizeCommand(LastTableSizes[0]), () => LastTableSizes.Count > 0);
            AddSecondPreviousTableCommand = new RelayCommand(() => OnAddLastTableSizeCommand(LastTableSizes[1]), () => LastTableSizes.Count > 1);
        }

        public void AddTable(int columns, int rows)
        {
            hud.AddTable(columns, rows);
        }

        private void TableSizeDialog_Selected(object sender, TableSizeEventArgs e)
        {
            // A size already in the list keeps its place and the config is not rewritten; only a
            // new size is moved to the front and saved.
            if (!LastTableSizes.Contains(e.TableSize))
            {
                LastTableSizes.Insert(0, e.TableSize);
                // Example with a maximum of 2: the list [3x2, 4x4] plus a new pick of 5x1 becomes
                // [5x1, 3x2, 4x4], and then 4x4 is dropped. The Contains check above keeps
                // duplicates out, so Remove finds the last entry.
                if (LastTableSizes.Count > maxLastTableSizes)
                {
                    LastTableSizes.Remove(LastTableSizes.Last());
                }

                ConfigPopupHudEditor.I.LastAddedTableSizes = LastTableSizes.ToList();
                ConfigPopupHudEditor.I.Save();
            }

            // The table is added whether or not the picked size was new.
            AddTable(e.TableSize.Columns, e.TableSize.Rows);
        }

        private void OnAddLastTableSizeCommand(TableSize tableSize)
        {
            AddTable(tableSize.Columns, tableSize.Rows);
        }
    }
}
