/*
 * Wraps a NotesContainer so its group title can be edited through the bindable NotesGroup
 * property. SetModel copies the title in. GetModel writes the edited title back into the model it
 * is given and returns that same instance.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class NotesContainerViewModel : ViewModelBase<NotesContainer>
    {
        private string _notesGroup;

        public NotesContainerViewModel(NotesContainer model, object parent)
            : base(model, true, parent)
        {
        }

        public override void SetModel(NotesContainer model)
        {
            NotesGroup = model.NoteGroupTitle;
        }

        public override NotesContainer GetModel(NotesContainer model)
        {
            model.NoteGroupTitle = NotesGroup;
            return model;
        }

        public string NotesGroup
        {
            get => _notesGroup;
            set
            {
                _notesGroup = value;
                RaisePropertyChanged(nameof(NotesGroup));
            }
        }
    }
}
