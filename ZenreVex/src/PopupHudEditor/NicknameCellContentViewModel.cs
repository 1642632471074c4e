/*
 * A system-stat cell that also keeps a nickname length limit: SetModel reads MaxLength after the
 * base has loaded its settings, and GetModel writes MaxLength before the base copies the rest.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the player's nickname, cut to MaxLength characters (0: no limit).
    /// </summary>
    public class NicknameCellContentViewModel : SystemStatCellContentViewModel
    {
        private int maxLength;

        public NicknameCellContentViewModel(NicknameCellContent model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
        }

        public override void SetModel(SystemStatCellContent model)
        {
            base.SetModel(model);
            // The cast needs a NicknameCellContent; any other SystemStatCellContent throws
            // InvalidCastException here, and the same holds in GetModel.
            MaxLength = ((NicknameCellContent)model).MaxLength;
        }

        public override SystemStatCellContent GetModel(SystemStatCellContent model)
        {
            ((NicknameCellContent)model).MaxLength = MaxLength;
            // MaxLength is already written, so the model the base returns carries it along with
            // the base's fields.
            return base.GetModel(model);
        }

        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value;
                RaisePropertyChanged();
            }
        }

        public override string Name => Properties.PopupHudEditor.Nickname;
    }
}
