/*
 * Supplies the drag payload for adding a hands container: a new stat page item wrapping a fresh
 * hands container view model, both given the same undo/redo manager.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Windows;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddHandsContainerButtonViewModel : AddItemButtonViewModel
	{
		/// <summary>
		/// Each call builds new model and view model objects, so separate drops never share state.
		/// </summary>
		public override object GetDragData()
		{
			// Hand list item starts as a 600 by 600 square.
			return new StatPageItemViewModel(
				new StatPageItem
				{
					Bounds = new Rect(0, 0, 600, 600),
				},
				new HandsContainerViewModel(
					new HandsContainer(),
					UndoRedoManager,
					null),
				UndoRedoManager);
		}

		/// <summary>
		/// The manager is passed as a factory to the base class rather than as an instance.
		/// </summary>
		public AddHandsContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
