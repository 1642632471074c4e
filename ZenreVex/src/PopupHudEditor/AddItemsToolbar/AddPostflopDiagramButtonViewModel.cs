using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using System;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	public class AddPostflopDiagramButtonViewModel : AddItemButtonViewModel
	{
		public override object GetDragData()
		{
			// Reads settings from a new config instance, not the shared one, and returns a
			// protobuf clone so the stored settings are never handed out.
			ConfigPopupHudEditor configPopupHudEditor = new ConfigPopupHudEditor();

			return configPopupHudEditor.LastPostflopDiagramInfo.CloneByProto();
		}

		public AddPostflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
