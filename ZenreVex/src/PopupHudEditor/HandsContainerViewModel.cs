/*
 * Adds no behavior: HandsContainer models get the shared filter holding, drop and save handling of
 * FilterContainerViewModel.
 */
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class HandsContainerViewModel : FilterContainerViewModel<HandsContainer>
    {
        public HandsContainerViewModel(HandsContainer model, UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {

        }
    }
}
