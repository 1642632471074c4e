using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// Picks rooms from every room there is, one check box each. WasSelectionChanged tells whether
    /// the user changed the selection since the dialog was made.
    /// </summary>
    public class RoomsDialogViewModel : ObservableObject
    {
        private readonly bool isMultiSelection;
        private bool wasSelectionChanged;
        private bool isChangingSelection;

        /// <summary>
        /// With isMultiSelection off, checking a room unchecks the others.
        /// </summary>
        public RoomsDialogViewModel(List<Rooms> selectedRooms, bool isMultiSelection)
        {
            this.isMultiSelection = isMultiSelection;
            RoomItems = RoomsHelper.AllRooms
                .Select(x => new RoomsDialogItemViewModel(x, selectedRooms?.Contains(x) ?? false))
                .ToList();
            RoomItems.ForEach(x => x.PropertyChanged += OnRoomPropertyChanged);
        }

        public List<RoomsDialogItemViewModel> RoomItems { get; }

        public bool WasSelectionChanged
        {
            get { return wasSelectionChanged; }
            private set
            {
                wasSelectionChanged = value;
                RaisePropertyChanged(nameof(WasSelectionChanged));
            }
        }

        /// <summary>
        /// The rooms checked, in the order of RoomsHelper.AllRooms.
        /// </summary>
        public List<Rooms> GetModel()
        {
            return RoomItems.Where(x => x.IsSelected).Select(x => x.Room).ToList();
        }

        private void OnRoomPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RoomsDialogItemViewModel.IsSelected) || isChangingSelection)
                return;

            var item = (RoomsDialogItemViewModel)sender;
            if (!isMultiSelection && item.IsSelected)
            {
                isChangingSelection = true;
                RoomItems.Where(x => x != item).ForEach(x => x.IsSelected = false);
                isChangingSelection = false;
            }

            WasSelectionChanged = true;
            RaisePropertyChanged(nameof(RoomItems));
        }
    }
}
