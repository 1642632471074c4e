/*
 * Drag source for a tabbed popup: each drag builds an 800 by 600 page item holding a new popup
 * with a single stat page named "new tab".
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddTabsButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Objects are created fresh on every call, so drags share only the undo/redo manager.
			return new StatPageItemViewModel(
				new StatPageItem
				{
					Bounds = new Rect(0, 0, 800, 600),
				},
				new PopupViewModel(
					new Popup
					{
						StatPages = new List<StatPage>
						{
							new StatPage
							{
								Name = "new tab",
							},
						},
					},
					UndoRedoManager),
				UndoRedoManager);
		}

		public AddTabsButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
