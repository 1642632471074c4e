/*
 * Code-behind for a hand grid. When the ItemsSource binding updates, it subscribes to the bound
 * collection's change event. On each change it collapses the first column and runs layout, then
 * sets the column back to a star width.
 */
#region

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using Common;

#endregion

namespace ZenreVex.DataView
{
    public partial class HandsDataGrid
    {
        public HandsDataGrid()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRootDataGridTargetUpdated(object a, DataTransferEventArgs b)
        {
            if (RootDataGrid.ItemsSource != null)
            {
                RootDataGrid.ItemsSource.Cast<ObservableCollection<HandInTabsData>>().CollectionChanged += OnItemsCollectionChanged;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Setting the width to 0 and calling UpdateLayout before restoring one star makes the
            // grid measure the column afresh after the rows change.
            RootDataGrid.Columns[0].Width = 0;

            RootDataGrid.UpdateLayout();

            RootDataGrid.Columns[0].Width =
                new DataGridLength(1, DataGridLengthUnitType.Star);
        }
    }
}
