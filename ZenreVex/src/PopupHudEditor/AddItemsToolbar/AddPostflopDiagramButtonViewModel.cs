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
			// Returns a protobuf clone of the shared settings, so the stored settings are never
			// handed out.
			ConfigPopupHudEditor configPopupHudEditor = ConfigPopupHudEditor.I;

			return configPopupHudEditor.LastPostflopDiagramInfo.CloneByProto();
		}

		public AddPostflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
			: base(getUndoRedoManager)
		{

		}
	}
}
