/*
 * Drag source for a notes container: each drag builds a new 400 by 300 page item wrapping an empty
 * notes container and its view model, tied to the current undo/redo manager.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Windows;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddNotesContainerButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			return new StatPageItemViewModel(
				new StatPageItem
				{
					Bounds = new Rect(0, 0, 400, 300),
				},
				new NotesContainerViewModel(
					new NotesContainer(),
					null),
				UndoRedoManager);
		}

		public AddNotesContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
