using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor.AddItemsToolbar;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The HUD/popup editor: the popup being edited (RootPopup, whose parent is the editor, so its
    /// pages and items find it), the popup last worked in and the element last selected in the
    /// working area. Undo and redo act on the selected tab of the popup last worked in, as each tab
    /// keeps its own history.
    /// </summary>
    public class EditorViewModel : ObservableObject
    {
        private PopupViewModel selectedPopup;
        private object selectedItem;

        public EditorViewModel(Popup popup)
        {
            RootPopup = new PopupViewModel(popup, this) { IsRootPopup = true };
            SelectedPopup = RootPopup;
            UndoCommand = new RelayCommand(() => UndoRedoManager.Undo(), () => UndoRedoManager?.HasUndoOperations == true);
            RedoCommand = new RelayCommand(() => UndoRedoManager.Redo(), () => UndoRedoManager?.HasRedoOperations == true);
            Filters = new FiltersListViewModel(RootPopup.GetFilterIds().Distinct().GetEntities<Filter>().NotNull().ToList());
            AddStatsTableButton = new AddStatsTableButtonViewModel(() => UndoRedoManager);
            AddTabsButton = new AddTabsButtonViewModel(() => UndoRedoManager);
            AddNotesContainerButton = new AddNotesContainerButtonViewModel(() => UndoRedoManager);
            AddHandsContainerButton = new AddHandsContainerButtonViewModel(() => UndoRedoManager);
            AddPreflopDiagramButton = new AddPreflopDiagramButtonViewModel(() => UndoRedoManager);
        }

        public PopupViewModel RootPopup { get; }

        public PopupViewModel SelectedPopup
        {
            get { return selectedPopup; }
            set { selectedPopup = value; RaisePropertyChanged(nameof(SelectedPopup)); }
        }

        /// <summary>
        /// A page, or the content of a page item; null when nothing is selected.
        /// </summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; RaisePropertyChanged(nameof(SelectedItem)); }
        }

        public ICommand UndoCommand { get; }

        public ICommand RedoCommand { get; }

        /// <summary>
        /// The filters the popup shows, listed beside it to be edited and dragged onto cells.
        /// </summary>
        public FiltersListViewModel Filters { get; }

        /// <summary>
        /// The saved badges and expression stats, listed beside the filters to be dragged onto cells.
        /// </summary>
        public MultiEntityListViewModel<Badge, MultiEntityViewModel<Badge>> Badges { get; } = new(null, null);

        public MultiEntityListViewModel<ExpressionStat, MultiEntityViewModel<ExpressionStat>> ExpressionStats { get; } = new(null, null);

        /// <summary>
        /// The add-item toolbar: each button is dragged onto a page, its item taking the undo
        /// history of the page worked in.
        /// </summary>
        public AddItemButtonViewModel AddStatsTableButton { get; }

        public AddItemButtonViewModel AddTabsButton { get; }

        public AddItemButtonViewModel AddNotesContainerButton { get; }

        public AddItemButtonViewModel AddHandsContainerButton { get; }

        public AddItemButtonViewModel AddPreflopDiagramButton { get; }

        private UndoRedoManager UndoRedoManager => SelectedPopup?.SelectedStatPage?.UndoRedoManager;

        /// <summary>
        /// The popup worked in becomes the one holding the selected page or item.
        /// </summary>
        public void OnItemInWorkingAreaSelected(object item)
        {
            SelectedItem = item;
            var popup = item.GetAllParents().OfType<PopupViewModel>().FirstOrDefault();
            if (popup != null)
                SelectedPopup = popup;
        }

        /// <summary>
        /// A removed item takes its selection with it; when the popup worked in was inside it, work
        /// goes back to the root popup.
        /// </summary>
        public void OnStatPageItemRemoved(StatPageItemViewModel item)
        {
            if (SelectedItem == item.Content || SelectedItem.GetAllParents().Contains(item))
                SelectedItem = null;

            if (SelectedPopup == item.Content || SelectedPopup.GetAllParents().Contains(item))
                SelectedPopup = RootPopup;
        }
    }
}
