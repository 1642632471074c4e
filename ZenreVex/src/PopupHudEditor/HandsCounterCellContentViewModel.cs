using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing the number of hands played with the player; it has nothing to set.
    /// </summary>
    public class HandsCounterCellContentViewModel : ViewModelBase<HandsCounterCellContent>
    {
        public HandsCounterCellContentViewModel(HandsCounterCellContent model, object parent) : base(model, true, parent)
        {
        }

        public override void SetModel(HandsCounterCellContent model)
        {
        }

        public override HandsCounterCellContent GetModel(HandsCounterCellContent model)
        {
            return model;
        }

        public override string ToString()
        {
            return Properties.PopupHudEditor.HandsCounter;
        }
    }
}
