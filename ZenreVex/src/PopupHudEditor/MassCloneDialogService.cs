/*
 * Opens the mass-clone dialog for the given filters and returns whatever result the shared dialog
 * service produces.
 */
using ZenreVex.API.HUD;
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneDialogService  : IMassCloneDialogService
    {
        public MassCloneDialogResult ShowDialog(List<int> filters)
        {
            var vm = new MassCloneDialogWindowViewModel(filters, new MassCloneDialogResult());
            // One view model serves the outer window and, via its Content, the inner view; height
            // is capped at 780.
            return new DialogService().ShowDialog<MassCloneDialogResult>(vm, new Common.OkCancelDialogView() { DataContext = vm,
                                                                                        DialogContent = new MassCloneDialogView() { DataContext = vm.Content},
                                                                                        MaxHeight = 780});
        }
    }
}
