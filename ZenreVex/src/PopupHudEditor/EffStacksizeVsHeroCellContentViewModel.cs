using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the effective stack against the hero.
    /// </summary>
    public class EffStacksizeVsHeroCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeVsHeroCellContentViewModel(EffStacksizeVsHeroCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }

        public override string Name => Properties.PopupHudEditor.EffStacksizeVsHero;
    }
}
