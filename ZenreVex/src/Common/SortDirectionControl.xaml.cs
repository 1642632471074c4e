/*
 * A content control whose nullable SortDirection changes on each left-button release over it:
 * unset becomes Descending, Ascending becomes Descending, and Descending becomes Ascending, so
 * clicking never clears it. The property can also be set or bound directly.
 */
namespace ZenreVex.Common
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public class SortDirectionControl : ContentControl
	{
		public static readonly DependencyProperty SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof (ListSortDirection?), typeof (SortDirectionControl), new PropertyMetadata(null, OnSortDirectionChanged));

		public ListSortDirection? SortDirection
		{
			get => (ListSortDirection?)this.GetValue(SortDirectionProperty);
			set => this.SetValue(SortDirectionProperty, value);
		}

		private static void OnSortDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.MouseLeftButtonUp += delegate(object sender, MouseButtonEventArgs args)
			{
				ListSortDirection? sortDirection = this.SortDirection;
				if (sortDirection == null)
				{
					this.SortDirection = ListSortDirection.Descending;
					return;
				}
				// The null case has already returned, so any non-Ascending value here maps to
				// Ascending.
				this.SortDirection = sortDirection.GetValueOrDefault() == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
			};
		}
	}
}
