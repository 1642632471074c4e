/*
 * Keeps a data grid's column layout in a bindable list of column snapshots and restores it when
 * that list is replaced. Sorting, reordering and resizing each rebuild the list from the current
 * columns, and because the property binds two-way by default the new list flows back to its
 * binding source. Replacing the list from outside re-applies widths, sort state and display order
 * to the columns whose attached ColumnInfoId matches a snapshot. A flag stops the grid's own saves
 * from being applied back onto itself, and ColumnInfo is a protobuf contract so the snapshots can
 * be serialized.
 */
namespace ZenreVex.Common
{
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public class SavableDataGrid : DataGrid
	{
		public static readonly DependencyProperty ColumnInfoIdProperty;

		/// <summary>
		/// Set by every width change and cleared on the next left-button release, so a drag-resize
		/// that fires many width changes produces a single save.
		/// </summary>
		private bool widthChanged;

		/// <summary>
		/// True only while SaveColumnsInfo assigns ColumnInfo, so OnColumnsUpdated skips
		/// re-applying a list that was just built from these same columns.
		/// </summary>
		private bool isSavingColumnInfo;

		public static readonly DependencyProperty ColumnInfoProperty;

		public static string GetColumnInfoId(DependencyObject obj)
		{
			return (string)obj.GetValue(ColumnInfoIdProperty);
		}

		public static void SetColumnInfoId(DependencyObject obj, string value)
		{
			obj.SetValue(ColumnInfoIdProperty, value);
		}

		public ObservableCollection<ColumnInfo> ColumnInfo
		{
			get => (ObservableCollection<ColumnInfo>)this.GetValue(SavableDataGrid.ColumnInfoProperty);
			set => this.SetValue(SavableDataGrid.ColumnInfoProperty, value);
		}

		public SavableDataGrid()
		{
		}

		static SavableDataGrid()
		{
			ColumnInfoProperty = DependencyProperty.Register("ColumnInfo", typeof(ObservableCollection<ColumnInfo>), typeof(SavableDataGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColumnsUpdated));
			ColumnInfoIdProperty = DependencyProperty.RegisterAttached("ColumnInfoId", typeof(string), typeof(SavableDataGrid), new PropertyMetadata(null));
		}

		protected override void OnInitialized(System.EventArgs e)
		{
			DependencyPropertyDescriptor sortDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.SortDirectionProperty, typeof(DataGridColumn));
			DependencyPropertyDescriptor widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));
			System.EventHandler sortDirectionChangedHandler = delegate(object sender, System.EventArgs args)
			{
				this.SaveColumnsInfo();
			};
			System.EventHandler widthPropertyChangedHandler = delegate(object sender, System.EventArgs args)
			{
				this.widthChanged = true;
			};
			// Handlers are attached only to the columns present when the grid loads, and are
			// detached on unload using the same delegate instances.
			this.Loaded += delegate(object sender, RoutedEventArgs args)
			{
				foreach (DataGridColumn column in this.Columns)
				{
					sortDirectionPropertyDescriptor.AddValueChanged(column, sortDirectionChangedHandler);
					widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
				}
			};
			this.Unloaded += delegate(object sender, RoutedEventArgs args)
			{
				foreach (DataGridColumn column in this.Columns)
				{
					sortDirectionPropertyDescriptor.RemoveValueChanged(column, sortDirectionChangedHandler);
					widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);
				}
			};
			base.OnInitialized(e);
		}

		private static void OnColumnsUpdated(DependencyObject owner, DependencyPropertyChangedEventArgs e)
		{
			SavableDataGrid savableDataGrid = (SavableDataGrid)owner;
			if (!savableDataGrid.isSavingColumnInfo)
			{
				savableDataGrid.ApplyColumnsInfo();
			}
		}

		private void SaveColumnsInfo()
		{
			this.isSavingColumnInfo = true;
			// A new collection is built each time, so the property value always changes and bound
			// targets receive the update.
			this.ColumnInfo = new ObservableCollection<ColumnInfo>(this.Columns.Select((DataGridColumn x) => new ColumnInfo(x)));
			this.isSavingColumnInfo = false;
		}

		protected override void OnColumnReordered(DataGridColumnEventArgs e)
		{
			this.SaveColumnsInfo();
			base.OnColumnReordered(e);
		}

		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			if (this.widthChanged)
			{
				this.widthChanged = false;
				this.SaveColumnsInfo();
			}
			base.OnPreviewMouseLeftButtonUp(e);
		}

		private void ApplyColumnsInfo()
		{
			// Sorting is rebuilt from scratch; descriptions are added in list order, so earlier
			// snapshots become the primary sort keys.
			this.Items.SortDescriptions.Clear();
			foreach (ColumnInfo info in this.ColumnInfo)
			{
				// Snapshots with no column carrying the same ColumnInfoId are skipped.
				DataGridColumn dataGridColumn = this.Columns.FirstOrDefault((DataGridColumn x) => info.ColumnId.Equals(SavableDataGrid.GetColumnInfoId(x)));
				if (dataGridColumn == null)
				{
					continue;
				}
				info.Apply(dataGridColumn, this.Columns.Count, this.Items.SortDescriptions);
			}
		}
	}

	[ProtoBuf.ProtoContract]
	public partial class ColumnInfo
	{
		[ProtoBuf.ProtoMember(1)]
		public string ColumnId;

		[ProtoBuf.ProtoMember(2)]
		public ListSortDirection? SortDirection;

		[ProtoBuf.ProtoMember(3)]
		public int DisplayIndex;

		[ProtoBuf.ProtoMember(4)]
		public double WidthValue;

		[ProtoBuf.ProtoMember(5)]
		public DataGridLengthUnitType WidthType;

		public ColumnInfo()
		{
		}

		/// <summary>
		/// A snapshot of the column as it is now, keyed by its ColumnInfoId.
		/// </summary>
		public ColumnInfo(DataGridColumn column)
		{
			this.ColumnId = SavableDataGrid.GetColumnInfoId(column);
			this.SortDirection = column.SortDirection;
			this.DisplayIndex = column.DisplayIndex;
			this.WidthValue = column.Width.Value;
			this.WidthType = column.Width.UnitType;
		}

		public void Apply(DataGridColumn column, int gridColumnCount, SortDescriptionCollection sortDescriptions)
		{
			// Each property is restored only when users could change it themselves, so widths,
			// sorting and order that users cannot change stay as they are.
			if (column.CanUserResize)
			{
				column.Width = new DataGridLength(this.WidthValue, this.WidthType);
			}
			if (column.CanUserSort)
			{
				column.SortDirection = this.SortDirection;
				if (this.SortDirection.HasValue)
				{
					sortDescriptions.Add(new SortDescription(column.SortMemberPath, this.SortDirection.Value));
				}
			}
			if (column.DisplayIndex != this.DisplayIndex && column.CanUserReorder)
			{
				// Clamps the saved index to the last valid position: with 3 columns and a saved
				// index of 5, num is 2 and the column moves to index 2; an empty grid gives 0.
				int num = ((gridColumnCount == 0) ? 0 : (gridColumnCount - 1));
				column.DisplayIndex = ((this.DisplayIndex <= num) ? this.DisplayIndex : num);
			}
		}
	}
}
