using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// The filter editor (FilterViewModel): actions, hand strength, bet sizes and board groups.
	/// </summary>
	public partial class FilterEditorView : UserControl
	{
		public FilterEditorView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A click on an element is passed to the selection scope it belongs to; an element that
		/// belongs to none is selected itself.
		/// </summary>
		private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!((e.OriginalSource as FrameworkElement)?.DataContext is ISelectable selectable))
				return;

			ISelectionScope scope = selectable.FindRootParent<ISelectionScope>();
			if (scope == null)
			{
				selectable.IsSelected = true;
				return;
			}

			scope.OnSelectionInitiated(new SelectionInitiatedArgs
			{
				Source = selectable,
				IsControlPressed = (Keyboard.Modifiers & ModifierKeys.Control) != 0,
				IsShiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) != 0
			});
		}
	}
}
