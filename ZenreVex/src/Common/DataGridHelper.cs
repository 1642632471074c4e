/*
 * Attached properties that let XAML drive a DataGrid's columns and sorting from bound values.
 * BindableColumns copies an observable column collection into the grid's Columns and then keeps
 * following that collection's change notifications. AllowCustomSort hooks the grid's Sorting
 * event, so a column that carries a CustomSorter sorts a ListCollectionView through that sorter
 * instead of the built-in sort. SortingColumnId sorts descending by the column whose ColumnId
 * matches, and applies that sort again whenever ItemsSource is replaced. ToSortInUIThread decides
 * whether a SortDescription is added, and SubscribedOnItemsChanged marks that the ItemsSource hook
 * is in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common
{
    public class DataGridHelper
    {
        // for bindable columns
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached("BindableColumns", typeof(ObservableCollection<DataGridColumn>),
                typeof(DataGridHelper), new UIPropertyMetadata(new ObservableCollection<DataGridColumn>(),
                    OnBindableColumnsChanged));

        // for custom sorting
        public static readonly DependencyProperty CustomSorterProperty =
            DependencyProperty.RegisterAttached("CustomSorter", typeof(ICustomSorter), typeof(DataGridHelper));

        /// <summary>
        /// Defaults to false; setting it to true on a grid subscribes OnSorting to that grid's
        /// Sorting event.
        /// </summary>
        public static readonly DependencyProperty AllowCustomSortProperty =
            DependencyProperty.RegisterAttached("AllowCustomSort", typeof(bool), typeof(DataGridHelper),
                new UIPropertyMetadata(false, OnAllowCustomSortChanged));

        // for column sorting

        public static readonly DependencyProperty ColumnIdProperty;

        /// <summary>
        /// Registered in the static constructor with SortingColumnIdChanged as its change callback,
        /// so assigning an id triggers a sort.
        /// </summary>
        public static readonly DependencyProperty SortingColumnIdProperty;

        /// <summary>
        /// Per-grid flag that stops the ItemsSource watcher from being attached more than once when
        /// SortingColumnId changes repeatedly.
        /// </summary>
        public static readonly DependencyProperty SubscribedOnItemsChangedProperty = DependencyProperty.RegisterAttached("SubscribedOnItemsChanged", typeof(bool),
                                                                                                                         typeof(DataGridHelper),
                                                                                                                         new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true; when false, MakeSorted only moves the header arrow and adds no
        /// SortDescription to the items.
        /// </summary>
        public static readonly DependencyProperty ToSortInUIThreadProperty = DependencyProperty.RegisterAttached("ToSortInUIThread", typeof(bool),
                                                                                                                  typeof(DataGridHelper), new PropertyMetadata(true));

        private static void OnBindableColumnsChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = d as DataGrid;

            // Clearing first leaves the grid holding exactly the new collection's columns, in the
            // same order.
            dataGrid.Columns.Clear();

            var list = e.NewValue as ObservableCollection<DataGridColumn>;
            // A null collection leaves the grid with no columns.
            if (list == null) return;

            foreach (DataGridColumn col in list)
            {
                dataGrid.Columns.Add(col);
            }

            // The handler captures this grid and repeats each change on dataGrid.Columns, so both
            // collections stay in step only while the grid's columns change through this
            // collection alone.
            list.CollectionChanged += (sender, e2) =>
            {
                var args = e2;

                // On Reset the grid's columns are cleared, and any NewItems carried by the event
                // are added back.
                if (args.Action == NotifyCollectionChangedAction.Reset)
                {
                    dataGrid.Columns.Clear();
                    if (args.NewItems != null)
                    {
                        foreach (DataGridColumn g in args.NewItems)
                        {
                            dataGrid.Columns.Add(g);
                        }
                    }
                }
                else if (args.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (DataGridColumn g in args.NewItems)
                    {
                        dataGrid.Columns.Add(g);
                    }
                }
                else if (args.Action == NotifyCollectionChangedAction.Move)
                {
                    // Move works by index, so it relies on both collections having the same order.
                    dataGrid.Columns.Move(args.OldStartingIndex, args.NewStartingIndex);
                }
                else if (args.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (DataGridColumn g in args.OldItems)
                    {
                        dataGrid.Columns.Remove(g);
                    }
                }
                else if (args.Action == NotifyCollectionChangedAction.Replace)
                {
                    // Replace puts only the first new item at NewStartingIndex; for example,
                    // replacing item 2 overwrites grid column 2.
                    dataGrid.Columns[args.NewStartingIndex] = args.NewItems[0] as DataGridColumn;
                }
            };

        }

        public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }

        public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
        {
            return (ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);
        }

        public static ICustomSorter GetCustomSorter(DataGridColumn gridColumn)
        {
            return (ICustomSorter)gridColumn.GetValue(CustomSorterProperty);
        }

        public static void SetCustomSorter(DataGridColumn gridColumn, ICustomSorter value)
        {
            gridColumn.SetValue(CustomSorterProperty, value);
        }

        public static bool GetAllowCustomSort(DataGrid grid)
        {
            return (bool)grid.GetValue(AllowCustomSortProperty);
        }

        public static void SetAllowCustomSort(DataGrid grid, bool value)
        {
            grid.SetValue(AllowCustomSortProperty, value);
        }

        private static void OnAllowCustomSortChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dependencyObject as DataGrid;
            if (dataGrid == null) return;

            bool oldValue = (bool)e.OldValue, newValue = (bool)e.NewValue;

            // Only a change from false to true subscribes; a change to false unsubscribes.
            if (!oldValue && newValue)
            {
                dataGrid.Sorting += OnSorting;
            }
            else
            {
                dataGrid.Sorting -= OnSorting;
            }
        }

        private static void OnSorting(object sender, DataGridSortingEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            // The flag is checked again here, so a handler still attached does nothing once
            // AllowCustomSort is false.
            if (dataGrid == null || !GetAllowCustomSort(dataGrid)) return;

            ListCollectionView lcv = dataGrid.ItemsSource as ListCollectionView;
            if (lcv == null)
                throw new Exception("The DataGrid's ItemsSource property must be of type, ListCollectionView");

            ICustomSorter customSorter = GetCustomSorter(e.Column);
            // Columns without a sorter leave Handled false, so the DataGrid's default sorting runs
            // for them.
            if (customSorter == null) return;

            // Marking the event handled stops the built-in sort from overriding the custom one.
            e.Handled = true;

            // Toggles the direction: a column that is unsorted or Descending becomes Ascending,
            // and an Ascending column becomes Descending.
            ListSortDirection direction = (e.Column.SortDirection != ListSortDirection.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;

            // The header arrow and the sorter receive the same direction, so the displayed arrow
            // matches the order the sorter produces.
            e.Column.SortDirection = customSorter.SortDirection = direction;

            // Assigning CustomSort makes the view sort its items with the sorter's comparison.
            lcv.CustomSort = customSorter;
        }

        public static string GetColumnId(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnIdProperty);
        }

        public static void SetColumnId(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnIdProperty, value);
        }

        public static string GetSortingColumnId(DependencyObject obj)
        {
            return (string)obj.GetValue(SortingColumnIdProperty);
        }

        public static void SetSortingColumnId(DependencyObject obj, string value)
        {
            obj.SetValue(SortingColumnIdProperty, value);
        }

        public static bool GetSubscribedOnItemsChanged(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubscribedOnItemsChangedProperty);
        }

        public static void SetSubscribedOnItemsChanged(DependencyObject obj, bool value)
        {
            obj.SetValue(SubscribedOnItemsChangedProperty, value);
        }

        public static bool GetToSortInUIThread(DependencyObject obj)
        {
            return (bool)obj.GetValue(ToSortInUIThreadProperty);
        }

        public static void SetToSortInUIThread(DependencyObject obj, bool value)
        {
            obj.SetValue(ToSortInUIThreadProperty, value);
        }

        private static void SortingColumnIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)d;

            if (!GetSubscribedOnItemsChanged(dataGrid))
            {
                // The descriptor gives a change notification for ItemsSource on this particular
                // grid instance.
                DependencyPropertyDescriptor dpd
                    = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid));

                // When a new ItemsSource arrives, the current SortingColumnId is applied again so
                // the fresh items come in sorted.
                dpd?.AddValueChanged(dataGrid, (sender, args) =>
                {
                    // sort the DataGrid with given id, when ItemsSource changed
                    if (GetSortingColumnId(dataGrid) != null)
                        MakeSorted(dataGrid, GetSortingColumnId(dataGrid));
                });

                SetSubscribedOnItemsChanged(dataGrid, true);
            }

            // The sort is skipped when the old and new values compare equal as objects.
            if (e.OldValue == e.NewValue) return;

            // For example, setting the id to "Date" sorts descending by the column whose ColumnId
            // is "Date" and clears the arrows on every other column.
            MakeSorted(dataGrid, (string)e.NewValue);
        }

        private static void MakeSorted(DataGrid dataGrid, string newColumnId)
        {
            // Existing sort descriptions are removed first, so at most the matching column's sort
            // applies; if no column matches, the grid ends up unsorted.
            dataGrid.Items.SortDescriptions.Clear();

            foreach (DataGridColumn column in dataGrid.Columns)
            {
                // Ids are compared as strings; a null id matches every column whose ColumnId is
                // unset.
                if (GetColumnId(column) == newColumnId)
                {
                    // The sort uses the column's SortMemberPath and is always descending.
                    if (GetToSortInUIThread(dataGrid))
                        dataGrid.Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, ListSortDirection.Descending));
                    // The arrow is set even when no SortDescription is added, so the header can
                    // show a sort that was applied elsewhere.
                    column.SortDirection = ListSortDirection.Descending;
                }
                else
                    column.SortDirection = null;
            }
        }

        /// <summary>
        /// ColumnId has no change callback, so only changes to SortingColumnId start a sort.
        /// </summary>
        static DataGridHelper()
        {
            ColumnIdProperty = DependencyProperty.RegisterAttached("ColumnId", typeof(string), typeof(DataGridHelper), new PropertyMetadata(null));

            SortingColumnIdProperty = DependencyProperty.RegisterAttached("SortingColumnId", typeof(string), typeof(DataGridHelper), new FrameworkPropertyMetadata(null, SortingColumnIdChanged));
        }
    }
}
