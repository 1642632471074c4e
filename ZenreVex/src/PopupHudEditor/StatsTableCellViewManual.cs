/*
 * Builds and maintains the visual layers of one stats table cell in code, driven by a
 * StatsTableCellViewModel taken from DataContext. OnInitialized sets up the content presenter, the
 * optional background/border layer and the event subscriptions, and from then on
 * OnViewModelPropertyChanged routes each named property to an update method that adds, removes or
 * adjusts a child element. Selection and focus overlays share one factory and are kept mutually
 * exclusive through two flags. Size changes flow back into the view model, and subscriptions are
 * dropped on Unloaded and restored on Loaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableCellViewManual : SimpleGrid
	{
		/// <summary>
		/// Cached on first successful read, so a later DataContext change is not picked up by this
		/// view.
		/// </summary>
		private StatsTableCellViewModel viewModel;

		private Border selectionBorder;

		private Border focusBorder;

		private Rectangle displayOptionsMarker;

		private ContentPresenter contentPresenter;

		/// <summary>
		/// Null whenever the cell needs neither a visible background nor a non-default border.
		/// </summary>
		public Border RootBorder;

		/// <summary>
		/// True only while selectionBorder is a child; ShowSelection and HideSelection check it to
		/// avoid adding or removing twice.
		/// </summary>
		private bool isSelectionShown;

		private bool isFocusShown;

		/// <summary>
		/// Static, so one converter instance is shared by every cell's border-brush binding.
		/// </summary>
		private static StringOrNullToBrushConverter borderBrushConverter = new StringOrNullToBrushConverter();

		private StatsTableCellViewModel ViewModel
		{
			get
			{
				// Yields null and retries on the next access when DataContext is not a
				// StatsTableCellViewModel; OnInitialized dereferences it, so DataContext must
				// already be set then.
				return viewModel ?? (viewModel = (DataContext as StatsTableCellViewModel));
			}
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			DragDropController.SetIsDragSource(this, true);
			Background = Brushes.Transparent;
			// Runs before contentPresenter exists, so any root border is appended first and the
			// presenter added later sits above it.
			UpdateRootBorder();
			base.MinWidth = ViewModel.MinWidth;
			base.MinHeight = ViewModel.MinHeight;
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;
			ViewModel.Background.ValueChanged += OnBackgroundValueChanged;
			base.Unloaded += OnUnloaded;
			base.Loaded += OnLoaded;
			DragDropController.SetIsDropTarget(this, true);
			base.AllowDrop = true;
			contentPresenter = new ContentPresenter();
			contentPresenter.Margin = ViewModel.Padding;
			base.Children.Add(contentPresenter);
			contentPresenter.Content = ViewModel.Content;
			base.SizeChanged += OnSizeChanged;
		}

		private void OnBackgroundValueChanged(CellBackgroundViewModel background)
		{
			UpdateRootBorder();
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Reports the rendered size back so the view model can use the real cell dimensions.
			ViewModel.ActualHeight = base.ActualHeight;
			ViewModel.ActualWidth = base.ActualWidth;
		}

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				// IsSelected and IsHighLighted both drive the same overlay, so whichever changed
				// last decides what is shown.
				SetSelectionShown(ViewModel.IsSelected);
				return;
			}
			if (e.PropertyName == "Content")
			{
				UpdateContent(ViewModel.Content);
				return;
			}
			if (e.PropertyName == "IsDisplayOptionsMarkerShown")
			{
				UpdateDisplayOptionsMarker();
				return;
			}
			if (e.PropertyName == "Padding")
			{
				UpdatePadding();
				return;
			}
			if (e.PropertyName == "IsHighLighted")
			{
				UpdateHighlight();
				return;
			}
			if (e.PropertyName == "Background" || e.PropertyName == "BorderThickness")
			{
				UpdateRootBorder();
				return;
			}
			if (e.PropertyName == "ColumnSpan" || e.PropertyName == "RowSpan")
			{
				// Span changes only repaint the parent grid; with no StatsTableGrid ancestor
				// nothing happens.
				StatsTableGrid statsTableGrid = this.FindParent<StatsTableGrid>();
				if (statsTableGrid != null)
				{
					statsTableGrid.InvalidateVisual();
				}
			}
			else if (e.PropertyName == "MinWidth")
			{
				base.MinWidth = ViewModel.MinWidth;
			}
			else if (e.PropertyName == "MinHeight")
			{
				base.MinHeight = ViewModel.MinHeight;
			}
			else if (e.PropertyName == "IsFocused")
			{
				SetFocusShown(ViewModel.IsFocused);
			}
		}

		private void UpdateHighlight()
		{
			SetSelectionShown(ViewModel.IsHighLighted);
		}

		private void UpdatePadding()
		{
			if (contentPresenter != null)
			{
				contentPresenter.Margin = ViewModel.Padding;
			}
		}

		private void UpdateDisplayOptionsMarker()
		{
			if (ViewModel.IsDisplayOptionsMarkerShown)
			{
				if (displayOptionsMarker == null)
				{
					displayOptionsMarker = CreateDisplayOptionsMarker();
					base.Children.Add(displayOptionsMarker);
				}
			}
			else if (displayOptionsMarker != null)
			{
				base.Children.Remove(displayOptionsMarker);
				displayOptionsMarker = null;
			}
		}

		private void UpdateContent(ViewModelBase content)
		{
			// Null content removes the presenter entirely; later content then creates a new one
			// appended at the end of Children.
			if (content == null)
			{
				if (contentPresenter != null)
				{
					base.Children.Remove(contentPresenter);
					contentPresenter = null;
				}
				return;
			}
			if (contentPresenter == null)
			{
				contentPresenter = new ContentPresenter();
				base.Children.Add(contentPresenter);
			}
			contentPresenter.Content = content;
		}

		private void SetSelectionShown(bool isShown)
		{
			if (isShown)
			{
				ShowSelection();
			}
			else
			{
				HideSelection();
			}
		}

		private void SetFocusShown(bool isShown)
		{
			if (isShown)
			{
				ShowFocus();
			}
			else
			{
				HideFocus();
				// ShowFocus hid the selection overlay, so it is restored here if the cell is still
				// selected.
				if (ViewModel.IsSelected)
				{
					ShowSelection();
				}
			}
		}

		private Border CreateSelectionBorder(bool isFilled)
		{
			// One factory for both overlays: filled for selection, outline only for focus.
			Border border = new Border
			{
				BorderThickness = ViewModel.SelectionBorderThickness,
				BorderBrush = (Brush)FindResource("Accent400")
			};
			border.Background = (Brush)(isFilled ? FindResource("SelectedCellBrush") : null);
			border.IsHitTestVisible = false;
			// The binding replaces the initial thickness and keeps it in step with
			// SelectionBorderThickness in both directions.
			border.SetBinding(Border.BorderThicknessProperty, new Binding
			{
				Path = new PropertyPath("SelectionBorderThickness"),
				Source = base.DataContext,
				Mode = BindingMode.TwoWay
			});
			// Z-index 100 keeps the overlay above the content and root border.
			Panel.SetZIndex(border, 100);
			return border;
		}

		private Rectangle CreateDisplayOptionsMarker()
		{
			// An 11 by 11 square whose negative top and right margins push it 5 units past the
			// cell's top-right corner.
			Rectangle rectangle = new Rectangle
			{
				Width = 11.0,
				Height = 11.0,
				Margin = new Thickness(0.0, -5.0, -5.0, 0.0),
				Fill = (Brush)FindResource("Accent400"),
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Top
			};
			if (ViewModel.IsDisplayOptionsHidden)
			{
				rectangle.ToolTip = "Locked";
			}
			else
			{
				rectangle.ToolTip = new DisplayOptionsDescriptionView(ViewModel.DisplayOptions);
			}
			// Raises this cell's item container to z-index 1000 so the overhanging marker is not
			// covered by neighbouring cells; needs an ItemsControl ancestor that has a container
			// for this DataContext.
			Panel.SetZIndex(this.FindParent<ItemsControl>().ItemContainerGenerator.ContainerFromItem(this.DataContext).Cast<UIElement>(), 1000);
			return rectangle;
		}

		private void UpdateRootBorder()
		{
			// A layer is needed for a background other than null or "Transparent", or a
			// non-default thickness; e.g. "Transparent" with default thickness removes it.
			if ((ViewModel?.Background?.Value?.Background != null && ViewModel.Background?.Value?.Background != "Transparent") || !ViewModel.BorderThickness.IsDefault())
			{
				RootBorder = RootBorder ?? new Border();
				if (!base.Children.Contains(RootBorder))
				{
					int index = base.Children.Count;
					if (contentPresenter != null && base.Children.Contains(contentPresenter))
					{
						// Inserting at the presenter's index places the border just before the
						// content in Children, so it draws beneath it.
						index = base.Children.IndexOf(contentPresenter);
					}
					base.Children.Insert(index, RootBorder);
				}
				// Both bindings resolve against the inherited DataContext, that is the cell view
				// model.
				RootBorder.SetBinding(Panel.BackgroundProperty, new Binding("Background.Value.Background"));
				RootBorder.SetBinding(Border.BorderBrushProperty, new Binding("Border.Value.BorderBrush")
				{
					Converter = borderBrushConverter
				});
				// With only a background set, a default thickness falls back to 0.2 so the cell
				// still gets a thin outline.
				RootBorder.BorderThickness = (ViewModel.BorderThickness.IsDefault() ? new Thickness(0.2) : ViewModel.BorderThickness);
			}
			else if (RootBorder != null)
			{
				if (base.Children.Contains(RootBorder))
				{
					base.Children.Remove(RootBorder);
				}
				RootBorder = null;
			}
		}

		private void ShowSelection()
		{
			// While focus is shown selection is not drawn; focus takes precedence.
			if (!isSelectionShown && !isFocusShown)
			{
				selectionBorder = (selectionBorder ?? CreateSelectionBorder(true));
				base.Children.Add(selectionBorder);
				isSelectionShown = true;
			}
		}

		private void HideSelection()
		{
			if (isSelectionShown)
			{
				// The flag is cleared only when the border is actually found among the children.
				if (base.Children.Contains(selectionBorder))
				{
					base.Children.Remove(selectionBorder);
					isSelectionShown = false;
					// Dropping the reference makes the next ShowSelection build a fresh border.
					selectionBorder = null;
				}
			}
		}

		private void ShowFocus()
		{
			if (!isFocusShown)
			{
				// Focus replaces any visible selection overlay rather than stacking on it.
				HideSelection();
				focusBorder = (focusBorder ?? CreateSelectionBorder(false));
				base.Children.Add(focusBorder);
				isFocusShown = true;
			}
		}

		private void HideFocus()
		{
			if (isFocusShown)
			{
				if (base.Children.Contains(focusBorder))
				{
					base.Children.Remove(focusBorder);
					isFocusShown = false;
					focusBorder = null;
				}
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Removing first keeps the handlers from being attached twice on the first load.
			ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			ViewModel.Background.ValueChanged -= OnBackgroundValueChanged;
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;
			ViewModel.Background.ValueChanged += OnBackgroundValueChanged;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Detaching stops the view model's events from reaching a cell that has left the
			// visual tree.
			ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			ViewModel.Background.ValueChanged -= OnBackgroundValueChanged;
		}
	}
}
