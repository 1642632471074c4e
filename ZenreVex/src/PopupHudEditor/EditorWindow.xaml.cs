/*
 * Code-behind of the popup HUD editor window. On construction it restores the widths of the
 * properties and filters panels from ConfigPopupHudEditor, and saves them back when a splitter
 * drag ends. Mouse presses in the working area are resolved to the nearest element whose
 * DataContext is selectable or a stat page, and are then routed to the selection scope or to the
 * page. Item thumbs forward drag start, delta and end to the item's view model. Keys become undo,
 * redo, clipboard and delete commands on the EditorViewModel held in DataContext.
 */
namespace ZenreVex.PopupHudEditor
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using global::Common;
  using ZenreVex.Common;

  public partial class EditorWindow : MaterialDalronexDesign.MaterialWindow
  {
    /// <summary>
    /// Lower bound for both side panels' Width and MaxWidth during splitter drags.
    /// </summary>
    private const double PropertiesMinWidth = 325;

    public EditorWindow()
    {
      this.InitializeComponent();
      // The panels open at the widths stored by the last finished splitter drag.
      this.PropertiesView.Width = ConfigPopupHudEditor.I.PropertiesPanelWidth;
      this.FiltersTreeView.Width = ConfigPopupHudEditor.I.FiltersTreeWidth;
    }

    private void CloseWindowCommand(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void ShowNewTableListButtonClick(object sender, RoutedEventArgs e)
    {
      this.newTablePopup.IsOpen = true;
    }

    private void CloseNewTablePopup(object sender, RoutedEventArgs e)
    {
      this.newTablePopup.IsOpen = false;
    }

    /// <summary>
    /// The edit is kept: the profile is saved with it once the window has closed.
    /// </summary>
    private void SaveButtonClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// A click on what can be selected (a page item, a table cell) goes to the root page, which
    /// decides what it selects and focuses; a left click on a page's empty space clears the
    /// selection and makes that page the one worked in, a right click there marks where its menu
    /// adds and pastes items.
    /// </summary>
    private void OnWorkingAreaMouseDown(object sender, MouseButtonEventArgs e)
    {
      // The pressed source is often a nested visual, so the code walks up its parents to the first
      // one whose DataContext is a selectable item or a page.
      Func<UIElement, bool> isTarget = x => (x as FrameworkElement)?.DataContext is ISelectable || (x as FrameworkElement)?.DataContext is StatPageViewModel;
      UIElement element = e.OriginalSource as UIElement;
      if (element != null && !isTarget(element))
        element = element.FindParent(isTarget);

      object target = (element as FrameworkElement)?.DataContext;
      // Modifier and button state go to the topmost ISelectionScope above the item, which decides
      // whether the press adds, extends or replaces the selection.
      if (target is ISelectable selectable)
      {
        selectable.FindRootParent<ISelectionScope>()?.OnSelectionInitiated(new SelectionInitiatedArgs
        {
          Source = selectable,
          IsControlPressed = (Keyboard.Modifiers & ModifierKeys.Control) != 0,
          IsShiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) != 0,
          IsRightButtonPressed = e.ChangedButton == MouseButton.Right
        });
      }
      else if (target is StatPageViewModel page)
      {
        // The position is taken relative to the page element itself, so it is in page coordinates.
        if (e.ChangedButton == MouseButton.Right)
          page.ContextMenuOpenPoint = e.GetPosition(element);
        else
          page.OnEmptySpaceClick();
      }
    }

    /// <summary>
    /// The items added in the middle of a page go to the middle of what it shows.
    /// </summary>
    private void OnStatPageSizeChanged(object sender, SizeChangedEventArgs e)
    {
      ((StatPageViewModel)((FrameworkElement)sender).DataContext).VisibleAreaCenter = new Point(e.NewSize.Width / 2, e.NewSize.Height / 2);
    }

    /// <summary>
    /// A page item's thumbs move it (the bar on top) or resize it (the side and corner handles),
    /// told apart by their alignments.
    /// </summary>
    private void OnItemDragStarted(object sender, DragStartedEventArgs e)
    {
      // The thumb's parent is the item container, and its current size is handed over at drag
      // start as the base for the deltas that follow.
      FrameworkElement item = (FrameworkElement)((Thumb)sender).Parent;
      ((StatPageItemViewModel)item.DataContext).OnDragStarted(item.ActualWidth, item.ActualHeight);
    }

    private void OnItemDragDelta(object sender, DragDeltaEventArgs e)
    {
      Thumb thumb = (Thumb)sender;
      ((StatPageItemViewModel)thumb.DataContext).OnDragDelta(e.HorizontalChange, e.VerticalChange, thumb.HorizontalAlignment, thumb.VerticalAlignment);
    }

    /// <summary>
    /// Closes the drag that OnItemDragStarted opened on the same item view model.
    /// </summary>
    private void OnItemDragCompleted(object sender, DragCompletedEventArgs e)
    {
      ((StatPageItemViewModel)((Thumb)sender).DataContext).OnDragCompleted();
    }

    /// <summary>
    /// Leaving the title editor turns the tab header back to plain display.
    /// </summary>
    private void OnTabTitleEdited(object sender, RoutedEventArgs e)
    {
      ((StatPageViewModel)((FrameworkElement)sender).DataContext).IsHeaderInEditMode = false;
    }

    private void OnTextCellEdited(object sender, RoutedEventArgs e)
    {
      ((TextCellContentViewModel)((FrameworkElement)sender).DataContext).IsInEditMode = false;
    }

    private void OnKeyDown(object sender, RoutedEventArgs e)
    {
      // Text boxes keep their own keys for typing, copy and delete, except the one that edits a
      // text cell, whose keys still reach the commands below.
      if (e.OriginalSource is TextBox && !((e.OriginalSource as FrameworkElement).DataContext is TextCellContentViewModel))
        return;

      EditorViewModel viewModel = this.DataContext as EditorViewModel;

      // The cast assumes this handler is wired to a key event; any other routed event gives null
      // here.
      KeyEventArgs keyArgs = e as KeyEventArgs;

      Key key = keyArgs.Key;

      // Modifiers are compared with ==, so only Control alone counts: Ctrl+Shift+Z does not undo.
      if (Keyboard.Modifiers == ModifierKeys.Control && key == Key.Z)
      {
        if (viewModel.UndoCommand.CanExecute(null))
          viewModel.UndoCommand.Execute(null);
      }
      else if (Keyboard.Modifiers == ModifierKeys.Control && key == Key.Y)
      {
        if (viewModel.RedoCommand.CanExecute(null))
          viewModel.RedoCommand.Execute(null);
      }

      // Clipboard keys and Delete act on the focused table of the selected popup's selected page;
      // nothing happens if any link in that chain is null.
      if (viewModel.SelectedPopup?.SelectedStatPage?.FocusedStatsTable != null)
      {
        if (Keyboard.Modifiers == ModifierKeys.Control && keyArgs.Key == Key.C
        && viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.CanExecute(null))
        {
          viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.Execute(null);
        }
        else if (Keyboard.Modifiers == ModifierKeys.Control && keyArgs.Key == Key.X
        && viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.CanExecute(null))
        {
          viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.Execute(null);
        }
        else if (Keyboard.Modifiers == ModifierKeys.Control && keyArgs.Key == Key.V
        && viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.CanExecute(null))
        {
          viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.Execute(null);
        }
        else if (keyArgs.Key == Key.Delete
        && viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.CanExecute(null))
        {
          viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.Execute(null);
        }
      }

      // Delete reaches this line whether or not a table handled it, and deletes the selected items
      // of the root popup's page.
      if (keyArgs.Key == Key.Delete)
        viewModel.RootPopup?.SelectedStatPage?.DeleleSelectedItemsCommand.Execute(null);
    }

    private void PropertiesView_OnDragDelta(object sender, DragDeltaEventArgs e)
    {
      // The change is subtracted, so a drag to the left widens the panel. For example, with width
      // 400, MaxWidth 500 and a change of -30, MaxWidth becomes 530 and width 430; with a change
      // of +100, MaxWidth becomes 400 and width is held at 325.
      this.PropertiesView.MaxWidth = Math.Max(PropertiesMinWidth, this.PropertiesView.MaxWidth - e.HorizontalChange);
      
      // Width is NaN while the panel is auto-sized; then only MaxWidth follows the drag.
      if (!double.IsNaN(this.PropertiesView.Width))
      {
        this.PropertiesView.Width = Math.Max(PropertiesMinWidth, Math.Min(this.PropertiesView.MaxWidth, this.PropertiesView.Width - e.HorizontalChange));
      }
    }
    private void FiltersTreeView_OnDragDelta(object sender, DragDeltaEventArgs e)
    {
      // Mirror of the properties splitter: here the change is added, so a drag to the right widens
      // the panel, with the same 325 floor.
      this.FiltersTreeView.MaxWidth = Math.Max(PropertiesMinWidth, this.FiltersTreeView.MaxWidth + e.HorizontalChange);

      if (!double.IsNaN(this.FiltersTreeView.Width))
      {
        this.FiltersTreeView.Width = Math.Max(PropertiesMinWidth, Math.Min(this.FiltersTreeView.MaxWidth, this.FiltersTreeView.Width + e.HorizontalChange));
      }
    }

    private void PropertiesView_OnDragComleted(object sender, DragCompletedEventArgs e)
    {
      // Widths are stored only when the drag ends, not on each delta.
      ConfigPopupHudEditor.I.PropertiesPanelWidth = this.PropertiesView.Width;
      ConfigPopupHudEditor.I.Save();
    }

    private void FiltersTreeView_OnDragComleted(object sender, DragCompletedEventArgs e)
    {
      // The filters width is stored and saved the same way, read back by the constructor next
      // time.
      ConfigPopupHudEditor.I.FiltersTreeWidth = this.FiltersTreeView.Width;
      ConfigPopupHudEditor.I.Save();
    }
  }
}
