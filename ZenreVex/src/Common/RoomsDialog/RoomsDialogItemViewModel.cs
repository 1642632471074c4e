/*
 * Holds one room, its display name and a selection flag whose setter notifies on every set, even
 * of an unchanged value.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// One room's check box in the rooms dialog.
    /// </summary>
    public class RoomsDialogItemViewModel : ObservableObject
    {
        private bool isSelected;

        public RoomsDialogItemViewModel(Rooms room, bool isSelected)
        {
            Room = room;
            // Written to the field so the starting selection raises no change notification.
            this.isSelected = isSelected;
        }

        public Rooms Room { get; }

        public string Name => Room.FullName();

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
