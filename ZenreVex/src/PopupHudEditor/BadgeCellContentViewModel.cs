/*
 * Edits a cell that shows a badge. SetModel copies the badge and the popup flag from the model.
 * Turning the flag on creates the popup picker when there is none yet, seeded with the model's
 * assigned popup id. GetModel writes the badge back and records a popup as assigned only when the
 * picker holds a nonzero id.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell showing a badge, and the popup it opens.
    /// </summary>
    public class BadgeCellContentViewModel : ViewModelBase<BadgeCellContent>, IMultiEntityContainer<Badge>
    {
        private Badge badge;
        private bool isPopupAssigned;
        private AssignedPopupDialogViewModel assignedPopupDialog;

        public BadgeCellContentViewModel(BadgeCellContent model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(BadgeCellContent model)
        {
            Badge = model.Badge;
            // This goes through the IsPopupAssigned setter, so a model that already has a popup
            // assigned gets its picker built here.
            IsPopupAssigned = model.IsPopupAssigned;
        }

        public override BadgeCellContent GetModel(BadgeCellContent model)
        {
            model.Badge = Badge;
            // Assigned only with a popup picked; otherwise AssignedPopupId stays as it was.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
                model.AssignedPopupId = AssignedPopupDialog.AssigenPopupId;
            return model;
        }

        public Badge Badge
        {
            get { return badge; }
            set
            {
                badge = value;
                RaisePropertyChanged(nameof(Badge));
                // EntityId is read from the badge, so both changes are announced.
                RaisePropertyChanged(nameof(EntityId));
            }
        }

        /// <summary>
        /// The badge's id; setting it takes the loaded badge of that id.
        /// </summary>
        public int EntityId
        {
            get { return badge?.Id ?? 0; }
            // If GetEntity gives back null, the badge becomes null and EntityId then reads 0.
            set { Badge = value.GetEntity<Badge>(); }
        }

        int IMultiEntityContainer.EntityId => EntityId;

        public bool IsPopupAssigned
        {
            get { return isPopupAssigned; }
            set
            {
                isPopupAssigned = value;
                // The picker is made only once and is kept when the flag turns off, so turning the
                // flag on again brings back the popup picked before.
                if (value && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                RaisePropertyChanged(nameof(IsPopupAssigned));
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get { return assignedPopupDialog; }
            set
            {
                assignedPopupDialog = value;
                RaisePropertyChanged(nameof(AssignedPopupDialog));
            }
        }

        public override string ToString()
        {
            return Badge?.Name ?? "null";
        }
    }
}
