/*
 * Base for toolbar buttons that start a drag; each subclass builds its dragged object in
 * GetDragData.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using System;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public abstract class AddItemButtonViewModel : ObservableObject, IDragSource
	{
		private readonly Func<UndoRedoManager> getUndoRedoManager;

		/// <summary>
		/// Calls the delegate on every access, so the current manager is returned.
		/// </summary>
		public UndoRedoManager UndoRedoManager => getUndoRedoManager();

		public AddItemButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
		{
			this.getUndoRedoManager = getUndoRedoManager;
		}

		public abstract object GetDragData();
	}
}
