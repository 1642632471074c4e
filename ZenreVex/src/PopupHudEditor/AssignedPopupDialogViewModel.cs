using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Picks the popup profile a cell opens; AssigenPopupId is its id, 0 when none is picked.
    /// </summary>
    public class AssignedPopupDialogViewModel : ObservableObject
    {
        private int assigenPopupId;

        public AssignedPopupDialogViewModel(int assignedPopupId)
        {
            Popups = Workflow.Get<Repository<PopupProfile>>()?.ListObjects ?? new List<PopupProfile>();
            assigenPopupId = assignedPopupId;
        }

        public List<PopupProfile> Popups { get; }

        public int AssigenPopupId
        {
            get { return assigenPopupId; }
            set
            {
                assigenPopupId = value;
                RaisePropertyChanged(nameof(AssigenPopupId));
                RaisePropertyChanged(nameof(SelectedPopup));
            }
        }

        /// <summary>
        /// Null when the assigned id names no loaded popup profile.
        /// </summary>
        public PopupProfile SelectedPopup
        {
            get { return Popups.FirstOrDefault(x => x.Id == assigenPopupId); }
            set { AssigenPopupId = value?.Id ?? 0; }
        }
    }
}
