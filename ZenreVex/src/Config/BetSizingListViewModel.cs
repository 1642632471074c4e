using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The bet-sizing options of a filter or of the settings, each edited by a
    /// BetSizingOptionViewModel.
    /// </summary>
    public class BetSizingListViewModel : ListViewModel<BetSizingOption, BetSizingOptionViewModel>
    {
        public BetSizingListViewModel(List<BetSizingOption> model, UndoRedoManager undoRedoManager)
            : base(model, undoRedoManager)
        {
        }

        public override BetSizingOptionViewModel CreateViewModelInstance(BetSizingOption model)
        {
            var viewModel = new BetSizingOptionViewModel();
            viewModel.SetModel(model);
            return viewModel;
        }

        /// <summary>
        /// A new option is a bet in big blinds of any size, as the bet-sizing stats need both
        /// ranges.
        /// </summary>
        public override BetSizingOption CreateNewItemModel()
        {
            return new BetSizingOption
            {
                ActionType = ActionTypes.Bet,
                AmountRange = Range.ZeroToInfInstance.Clone(),
                StacksizeToXRange = Range.ZeroToInfInstance.Clone(),
                InBB = true
            };
        }
    }
}
