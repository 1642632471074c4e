using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the notes icon, which opens the player's notes; it has nothing to set.
    /// </summary>
    public class NotesIconCellContentViewModel : ViewModelBase<NotesIconCellContent>
    {
        public NotesIconCellContentViewModel(NotesIconCellContent model, object parent) : base(model, true, parent)
        {
        }

        public override void SetModel(NotesIconCellContent model)
        {
        }

        public override NotesIconCellContent GetModel(NotesIconCellContent model)
        {
            return model;
        }

        public override string ToString()
        {
            return Properties.PopupHudEditor.NotesIcon;
        }
    }
}
