/*
 * Drag source for a preflop diagram: each drag builds a new diagram page item whose options take
 * the last-created diagram size id from configuration, with the undo/redo manager passed to both
 * view models.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;
using System;
using System.Windows;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddPreflopDiagramButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			return new PreflopDiagramPageItemViewModel(
				new StatPageItem
				{
					Bounds = new Rect
					{
						Width = double.NaN,
						Height = double.NaN,
					},
				},
				new PreflopDiagramViewModel(
					new PreflopDiagramOptions
					{
						SizeId = ConfigPreflopDiagram.I.LastCreatedDiagramSizeId,
					},
					UndoRedoManager),
				UndoRedoManager);
		}

		public AddPreflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
