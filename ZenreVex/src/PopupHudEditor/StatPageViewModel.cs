/*
 * View model for one page of the popup HUD editor. It loads and saves a StatPage, holds the page's
 * ordered items (tables, notes, tabs, preflop diagrams, hands containers), and exposes commands
 * that create, delete, copy, paste and mass-clone them. Adding or removing an item pushes the
 * inverse operation onto the shared UndoRedoManager, and multi-step actions are grouped in an
 * UndoTransaction. Mouse, keyboard, drag and cell-focus events all feed one selection list, which
 * decides the properties panel's source. Clearing the selection always starts at the root page so
 * that nested tab pages are cleared too. The constructor must wire collections and handlers before
 * SetModel adds the first items.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.DataView;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageViewModel : ViewModelBase<StatPage>, IDropReceiver<DragInfo>, IUndoRedoScope, IFocusable, ISelectionScope, IParent, IAddTable, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope, IDoubleClickObserver
    {
        #region attributes

        /// <summary>
        /// Shared with every child view model the page creates, so all undo entries land in one
        /// history.
        /// </summary>
        private UndoRedoManager undoRedoManager;
        /// <summary>
        /// Elements currently selected on this page, both items and table cells, in the order they
        /// were selected. Every change recomputes SelectedPropertiesProvider, and a shift-click
        /// checks the last entry to decide whether it is a range selection.
        /// </summary>
        private ObservableCollection<ISelectable> selectedChildElements;
        /// <summary>
        /// Anchor for shift-click range selection. It is set when a cell is clicked or
        /// ctrl-selected, and UnselectAll does not reset it, so repeated shift-clicks extend from
        /// the same anchor.
        /// </summary>
        private StatsTableCellViewModel firstSelectedCell;
        /// <summary>
        /// True only while OnSelectionInitiated runs. During that time the item and cell event
        /// handlers skip their own bookkeeping, because OnSelectionInitiated maintains
        /// selectedChildElements itself.
        /// </summary>
        private bool isDraggingInitiated;
        /// <summary>
        /// Static, so every page shares it. It is the properties source when two or more
        /// display-options elements are selected, and its model is the template for the mass apply
        /// and replace commands.
        /// </summary>
        public static DefaultDisplayOptionsProvider DefaultDisplayOptionsProvider = new DefaultDisplayOptionsProvider { DisplayOptions = new DisplayOptionsViewModel(new DisplayOptions()) };
        private string title;
        private ObservableCollection<StatPageItemViewModel> statPageItems;
        /// <summary>
        /// The view sets this to the centre of the visible area; the "InCenter" commands offset new
        /// items from it.
        /// </summary>
        private Point visibleAreaCenter;
        private StatsTableViewModel selectedStatsTable;
        private StatsTableViewModel focusedStatsTable;
        private StatPageItemViewModel selectedStatPageItem;
        /// <summary>
        /// Holds the single selected element, the shared DefaultDisplayOptionsProvider, or null, as
        /// chosen by OnSelectedChildElementsChanged.
        /// </summary>
        private object selectedPropertiesProvider;
        private bool wantsReceiveItem;
        private IFocusable focusedElement;
        private StatsTableCellViewModel focusedCell;
        private bool isSelected;

        private bool isHeaderInEditMode;
        private AddTableDialogViewModel addTableDialog;
        /// <summary>
        /// Place where the context menu was opened; AddTable creates its table there.
        /// </summary>
        private Point contextMenuOpenPoint;
        /// <summary>
        /// Kept in sync by OnCollectionChanged.
        /// </summary>
        private bool isItemsCollectionEmpty;

        private RelayCommand<Point> addNotesContainerCommands;
        private RelayCommand<Point> addPreflopDiagramCommand;
        private RelayCommand<Point> addHandsContainerCommand;
        private RelayCommand<Point> addTabsCommand;
        private RelayCommand<CreateTableCommandParameter> createTableCommand;

        private RelayCommand<CreateTableCommandParameter> createTableInCenterCommand;
        private RelayCommand addTabsInCenterCommand;
        private RelayCommand addNotesContainerInCenterCommand;
        private RelayCommand addPreflopDiagramInCenterCommand;
        private RelayCommand addHandsContainerInCenterCommand;

        private RelayCommand<StatPageItemViewModel> deleteItemCommand;
        private ICommand deleleSelectedItemsCommand;
        private ICommand copySelectedItemsCommand;
        private RelayCommand massApplyDisplayOptionsCommand;
        private RelayCommand massReplaceDisplayOptionsCommand;
        private ICommand copyPageCommand;
        private RelayCommand<Point> pasteCommand;
        #endregion


        #region properties

        public UndoRedoManager UndoRedoManager
        {
            get { return undoRedoManager; }
            set { undoRedoManager = value; }
        }

        /// <summary>
        /// Initialised with empty handlers, so IsSelected can raise them without a null check.
        /// </summary>
        public event Action<StatPageViewModel> Selected = x => { };
        public event Action<StatPageViewModel> Unselected = x => { };

        #endregion


        #region public methods

        /// <summary>
        /// Wraps each model item through the factory and adds it with pushUndo false, so loading
        /// creates no undo entries. Existing items are not cleared, so the new items are appended
        /// after any already present.
        /// </summary>
        public override void SetModel(StatPage model)
        {
            Title = model.Title;
            model.StatPageItems
                .Select(a => StatPageItemViewModelFactory.GetViewModel(a, UndoRedoManager, this))
                .ForEach(a => AddItem(a, false));
        }

        /// <summary>
        /// Writes into the model passed in and returns that same instance. Items are saved in
        /// collection order, which is also their insertion order.
        /// </summary>
        public override StatPage GetModel(StatPage model)
        {
            model.Title = Title;
            model.StatPageItems = StatPageItems.Select(a => a.GetModel()).ToList();

            return model;
        }

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged(nameof(Title)); }
        }

        public ObservableCollection<StatPageItemViewModel> StatPageItems
        {
            get { return statPageItems; }
            set { statPageItems = value; RaisePropertyChanged(nameof(StatPageItems)); }
        }

        /// <summary>
        /// Null when the page has no items.
        /// </summary>
        public StatPageItemViewModel FirstItem => StatPageItems.FirstOrDefault();

        public Point VisibleAreaCenter
        {
            get { return visibleAreaCenter; }
            set { visibleAreaCenter = value; RaisePropertyChanged(nameof(VisibleAreaCenter)); }
        }

        public StatsTableViewModel SelectedStatsTable
        {
            get { return selectedStatsTable; }
            set { selectedStatsTable = value; RaisePropertyChanged(nameof(SelectedStatsTable)); }
        }

        public StatsTableViewModel FocusedStatsTable
        {
            get { return focusedStatsTable; }
            set { focusedStatsTable = value; RaisePropertyChanged(nameof(FocusedStatsTable)); }
        }

        public StatPageItemViewModel SelectedStatPageItem
        {
            get { return selectedStatPageItem; }
            set { selectedStatPageItem = value; RaisePropertyChanged(nameof(SelectedStatPageItem)); }
        }

        public object SelectedPropertiesProvider
        {
            get { return selectedPropertiesProvider; }
            set { selectedPropertiesProvider = value; RaisePropertyChanged(nameof(SelectedPropertiesProvider)); }
        }

        public bool WantsReceiveItem
        {
            get { return wantsReceiveItem; }
            set { wantsReceiveItem = value; RaisePropertyChanged(nameof(WantsReceiveItem)); }
        }

        public IFocusable FocusedElement
        {
            get { return focusedElement; }
            set
            {
                // Cell synchronisation runs only on a real change, but PropertyChanged is raised
                // every time.
                var changed = focusedElement != value;
                focusedElement = value;

                if (changed)
                {
                    // A null value clears the focused cell. A cell becomes the focused cell. Any
                    // other focusable leaves FocusedCell as it was.
                    if (value == null)
                        FocusedCell = null;
                    else if (value is StatsTableCellViewModel)
                        FocusedCell = (StatsTableCellViewModel)value;
                }

                RaisePropertyChanged(nameof(FocusedElement));
            }
        }

        public StatsTableCellViewModel FocusedCell
        {
            get { return focusedCell; }
            set
            {
                // Setting the cell also derives FocusedStatsTable from its ParentTable, or null
                // when the cell is null.
                focusedCell = value;

                if (value == null)
                    FocusedStatsTable = null;
                else
                    FocusedStatsTable = value.ParentTable;

                RaisePropertyChanged(nameof(FocusedCell));
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The Selected and Unselected events fire only when the value actually flips.
                if (isSelected != value)
                {
                    isSelected = value;

                    if (value == true)
                        Selected(this);
                    else
                        Unselected(this);
                }

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Focus and selection are one state for a page, so focusing it also raises Selected.
        /// </summary>
        public bool IsFocused
        {
            get { return IsSelected; }
            set { IsSelected = value; }
        }

        public bool IsHeaderInEditMode
        {
            get { return isHeaderInEditMode; }
            set
            {
                isHeaderInEditMode = value;
                RaisePropertyChanged(nameof(IsHeaderInEditMode));
            }
        }

        public AddTableDialogViewModel AddTableDialog
        {
            get { return addTableDialog; }
            set
            {
                addTableDialog = value;
                RaisePropertyChanged(nameof(AddTableDialog));
            }
        }

        public Point ContextMenuOpenPoint
        {
            get { return contextMenuOpenPoint; }
            set { contextMenuOpenPoint = value; RaisePropertyChanged(nameof(ContextMenuOpenPoint)); }
        }

        public bool IsItemsCollectionEmpty
        {
            get { return isItemsCollectionEmpty; }
            set { isItemsCollectionEmpty = value; RaisePropertyChanged(nameof(IsItemsCollectionEmpty)); }
        }

        /// <summary>
        /// Found by walking up the parent chain on every access. It is null when no EditorViewModel
        /// is above this page.
        /// </summary>
        public EditorViewModel Editor => ViewModelTreeHelper.FindParent<EditorViewModel>(this);

        public RelayCommand<Point> AddNotesContainerCommands { get => addNotesContainerCommands; set => addNotesContainerCommands = value; }
        public RelayCommand<Point> AddPreflopDiagramCommand { get => addPreflopDiagramCommand; set => addPreflopDiagramCommand = value; }
        public RelayCommand<Point> AddHandsContainerCommand { get => addHandsContainerCommand; set => addHandsContainerCommand = value; }
        public RelayCommand<Point> AddTabsCommand { get => addTabsCommand; set => addTabsCommand = value; }
        public RelayCommand<CreateTableCommandParameter> CreateTableCommand { get => createTableCommand; set => createTableCommand = value; }

        public RelayCommand<CreateTableCommandParameter> CreateTableInCenterCommand { get => createTableInCenterCommand; set => createTableInCenterCommand = value; }
        public RelayCommand AddTabsInCenterCommand { get => addTabsInCenterCommand; set => addTabsInCenterCommand = value; }
        public RelayCommand AddNotesContainerInCenterCommand { get => addNotesContainerInCenterCommand; set => addNotesContainerInCenterCommand = value; }
        public RelayCommand AddPreflopDiagramInCenterCommand { get => addPreflopDiagramInCenterCommand; set => addPreflopDiagramInCenterCommand = value; }
        public RelayCommand AddHandsContainerInCenterCommand { get => addHandsContainerInCenterCommand; set => addHandsContainerInCenterCommand = value; }

        public RelayCommand<StatPageItemViewModel> DeleteItemCommand { get => deleteItemCommand; set => deleteItemCommand = value; }
        public ICommand DeleleSelectedItemsCommand { get => deleleSelectedItemsCommand; set => deleleSelectedItemsCommand = value; }
        public ICommand CopySelectedItemsCommand { get => copySelectedItemsCommand; set => copySelectedItemsCommand = value; }
        public RelayCommand MassApplyDisplayOptionsCommand { get => massApplyDisplayOptionsCommand; set => massApplyDisplayOptionsCommand = value; }
        public RelayCommand MassReplaceDisplayOptionsCommand { get => massReplaceDisplayOptionsCommand; set => massReplaceDisplayOptionsCommand = value; }
        public ICommand CopyPageCommand { get => copyPageCommand; set => copyPageCommand = value; }
        public RelayCommand<Point> PasteCommand { get => pasteCommand; set => pasteCommand = value; }
        /// <summary>
        /// Each get returns a new command instance. Renaming only switches the header into edit
        /// mode; the view does the rest.
        /// </summary>
        public ICommand RenameCommand => new RelayCommand(() => IsHeaderInEditMode = true);
        public ICommand MassCloneCommand => new RelayCommand(MassCloneExecute, MassCloneCanExecute);

        /// <summary>
        /// True when this page is a tab whose popup sits inside another page's item. Inner pages
        /// ignore selection clicks, double clicks and Delete. The cast expects Parent to be a
        /// PopupViewModel.
        /// </summary>
        public bool IsInnerStatPage => ((PopupViewModel)Parent).Parent is StatPageItemViewModel;

        #endregion

        #region constructor

        /// <summary>
        /// Collections and their change handlers are set up before SetModel, so loaded items fire
        /// OnCollectionChanged and get their events hooked. IsItemsCollectionEmpty starts at true
        /// because CollectionChanged fires only on changes.
        /// </summary>
        public StatPageViewModel(StatPage model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            selectedChildElements = new ObservableCollection<ISelectable>();
            selectedChildElements.CollectionChanged += OnSelectedChildElementsChanged;
            StatPageItems = new ObservableCollection<StatPageItemViewModel>();
            StatPageItems.CollectionChanged += OnCollectionChanged;
            IsItemsCollectionEmpty = true;
            AddTableDialog = new AddTableDialogViewModel(this);
            InitCommands();
            SetModel(model);
        }

        /// <summary>
        /// Each "InCenter" command works out a top-left point from VisibleAreaCenter and then calls
        /// its positioned counterpart, so both paths create the item the same way.
        /// </summary>
        private void InitCommands()
        {
            AddTabsCommand = new RelayCommand<Point>(AddTabsCommandExecute);
            AddTabsInCenterCommand = new RelayCommand(AddTabsCommandExecuteInCenter);

            AddNotesContainerCommands = new RelayCommand<Point>(AddNotesContainerCommandExecute);
            AddNotesContainerInCenterCommand = new RelayCommand(AddNotesContainerCommandExecuteInCenter);

            CreateTableCommand = new RelayCommand<CreateTableCommandParameter>(CreateTableCommandExecute);
            CreateTableInCenterCommand = new RelayCommand<CreateTableCommandParameter>(CreateTableCommandExecuteInCenter);

            AddPreflopDiagramCommand = new RelayCommand<Point>(AddPreflopDiagramCommandExecute);
            AddPreflopDiagramInCenterCommand = new RelayCommand(AddPreflopDiagramCommandExecuteInCenter);

            AddHandsContainerCommand = new RelayCommand<Point>(AddHandsContainerCommandExecute);
            AddHandsContainerInCenterCommand = new RelayCommand(AddHandsContainerCommandExecuteInCenter);

            // Enabled only for a non-null item while at most one item is selected. Two or more
            // selected items go through DeleleSelectedItemsCommand instead.
            DeleteItemCommand = new RelayCommand<StatPageItemViewModel>(RemoveItem, statPageItemViewModel => statPageItemViewModel != null && StatPageItems.Count(x => x.IsSelected) <= 1);

            DeleleSelectedItemsCommand = new RelayCommand(DeleleSelectedItems, () => StatPageItems.CountAtLeast(2, x => x.IsSelected));
            CopySelectedItemsCommand = new RelayCommand(CopySelectedItems, () => StatPageItems.Any(x => x.IsSelected));

            // Both mass commands need more than one selected item or cell, as counted by
            // HasMultipleSelection.
            MassApplyDisplayOptionsCommand = new RelayCommand(MassApplyDisplayOptions, HasMultipleSelection);
            MassReplaceDisplayOptionsCommand = new RelayCommand(MassReplaceDisplayOptions, HasMultipleSelection);

            CopyPageCommand = new RelayCommand(PageCopy);
            // Enabled when the buffer holds a list of page items; the point parameter plays no
            // part.
            PasteCommand = new RelayCommand<Point>(Paste, x => Buffer.HasData<List<StatPageItemViewModel>>());
        }

        /// <summary>
        /// Deletes the selected items here and in the active tabs of nested popups, then clears the
        /// selected cells of every table that remains.
        /// </summary>
        private void DeleleSelectedItems()
        {
            // to prevent extra undo operations saving
            using (var tr = new UndoTransaction(UndoRedoManager, "StatPageViewModel.DeleteSelectedItemsExecute"))
            {
                // ToList takes a snapshot first, because RemoveItem changes the collections being
                // enumerated. Each item is removed through the page that owns it, which for nested
                // items is the inner tab page.
                GetAllItems()
                    .Where(x => x.IsSelected)
                    .ToList()
                    .ForEach(x => ViewModelTreeHelper.FindParent<StatPageViewModel>(x).RemoveItem(x));

                // Cell clearing runs inside the same transaction, so one undo restores both the
                // removed items and the cleared cells.
                GetAllItems()
                    .Select(a => a.Content)
                    .OfType<StatsTableViewModel>()
                    .ForEach(a => a.ClearCells(a.SelectedCells));
            }
        }

        /// <summary>
        /// Does nothing when the buffer is empty. Otherwise each buffered item is rebuilt through
        /// the factory from a CloneByProto of its model and placed at the paste point. Several
        /// pasted items therefore land on the same coordinates. Earlier selections are kept, and
        /// each pasted item is also selected.
        /// </summary>
        private void Paste(Point pointOnStatPage)
        {
            var copiedItems = Buffer.GetData<List<StatPageItemViewModel>>();
            if (copiedItems != null)
            {
                using (var tr = new UndoTransaction(UndoRedoManager, "Paste Items"))
                {
                    // Each AddItem pushes its own undo entry, but the transaction groups them into
                    // one paste step.
                    foreach (var item in copiedItems)
                    {
                        var clonedModel = StatPageItemViewModelFactory.GetViewModel(
                        item.GetModel().CloneByProto(), UndoRedoManager, this);

                        clonedModel.Bounds.X = pointOnStatPage.X;
                        clonedModel.Bounds.Y = pointOnStatPage.Y;

                        AddItem(clonedModel).IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only top-level selected items are buffered; nested tab items are not. Cloning happens
        /// later, in Paste.
        /// </summary>
        private void CopySelectedItems()
        {
            Buffer.SetData(
                StatPageItems
                    .Where(x => x.IsSelected)
                    .ToList());
        }

        /// <summary>
        /// Buffers the whole page. Paste on a page reads only List&lt;StatPageItemViewModel&gt;, so
        /// this data is not pasted as items there.
        /// </summary>
        private void PageCopy()
        {
            Buffer.SetData(this);
        }

        /// <summary>
        /// For each selected provider, merges the defaults into its current options through
        /// ReplaceOptions, then sets the result through UndoRedoHelper so each change is undoable.
        /// All changes share one transaction.
        /// </summary>
        private void MassReplaceDisplayOptions()
        {
            var defaultDisplayOptions = DefaultDisplayOptionsProvider.DisplayOptions.GetModel();
            var visitedTables = new List<StatsTableViewModel>();

            using (var tr = new UndoTransaction(UndoRedoManager, "Mass replace display options"))
            {
                foreach (var displayOptionsProvider in GetSelectedDisplayOptionsProviders())
                {
                    // Cells are tracked by parent table so that each table refreshes its
                    // display-options marker only once.
                    if (displayOptionsProvider is StatsTableCellViewModel)
                        visitedTables.AddIfNotContains(((StatsTableCellViewModel)displayOptionsProvider).ParentTable);

                    UndoRedoHelper.SetModel(displayOptionsProvider.DisplayOptions,
                        displayOptionsProvider.DisplayOptions.GetModel()
                            .ReplaceOptions(defaultDisplayOptions)
                            .CloneByProto(),
                        UndoRedoManager, new ObjectCopierProto());
                }
            }
            // The markers are refreshed after the transaction closes, when every provider already
            // has its new options.
            visitedTables.ForEach(a => a.UpdateDisplayOptionsMarkerOnSelection());
        }

        /// <summary>
        /// Unlike the replace command, this one overwrites each selected provider's options
        /// entirely with a CloneByProto of the defaults. The defaults model is read once and cloned
        /// once per provider.
        /// </summary>
        private void MassApplyDisplayOptions()
        {
            var defaultDisplayOptions = DefaultDisplayOptionsProvider.DisplayOptions.GetModel();
            var visitedTables = new List<StatsTableViewModel>();

            using (var tr = new UndoTransaction(UndoRedoManager, "Mass apply display options"))
            {
                foreach (var displayOptionsProvider in GetSelectedDisplayOptionsProviders())
                {
                    UndoRedoHelper.SetModel(displayOptionsProvider.DisplayOptions,
                        defaultDisplayOptions.CloneByProto(),
                        UndoRedoManager, new ObjectCopierProto());

                    if (displayOptionsProvider is StatsTableCellViewModel)
                        visitedTables.AddIfNotContains(((StatsTableCellViewModel)displayOptionsProvider).ParentTable);
                }
            }
            visitedTables.ForEach(a => a.UpdateDisplayOptionsMarkerOnSelection());
        }

        /// <summary>
        /// Only the size in p is used; its point is replaced. Example: an estimated size of 200×100
        /// with the centre at (500,400) gives a top-left corner of (400,350), which centres the
        /// table.
        /// </summary>
        private void CreateTableCommandExecuteInCenter(CreateTableCommandParameter p)
        {
            var tableCellSize = StatsTableViewModel.GetEstimatedTableSize(p.TableSize.Columns, p.TableSize.Rows);
            var desiredPoint = VisibleAreaCenter.Shift(-tableCellSize.Width / 2, -tableCellSize.Height / 2);
            CreateTableCommand.Execute(new CreateTableCommandParameter(desiredPoint.X, desiredPoint.Y,
                p.TableSize.Columns, p.TableSize.Rows));
        }

        /// <summary>
        /// True when at least one selected item holds filter-bearing or mass-cloneable content.
        /// </summary>
        private bool MassCloneCanExecute()
        {
            return StatPageItems.Any(a => a.IsSelected && (a.Content is IFilterContainer || a.Content is IMassCloneable));
        }

        /// <summary>
        /// Collects the distinct filter ids from the selected items and from the cells of selected
        /// tables. It then asks the dialog service how to clone, and a null result means nothing is
        /// cloned. Clones are gathered first and added after the loop, so StatPageItems is not
        /// changed while it is being enumerated. Each AddItem pushes its own undo entry.
        /// </summary>
        private void MassCloneExecute()
        {
            var allFilterIds = StatPageItems
                .Where(x => x.IsSelected)
                .Select(x => x.Content)
                .OfType<IFilterContainer>()
                .Select(x => x.FilterId)
                .Union(
                    StatPageItems
                        .Where(x => x.IsSelected)
                        .Select(x => x.Content)
                        .OfType<StatsTableViewModel>()
                        .SelectMany(x => x.Cells)
                        .Select(x => x.Content)
                        .OfType<IFilterContainer>()
                        .Select(x => x.FilterId))
                .Distinct()
                .ToList();

            var dialogResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(allFilterIds);
            // One helper is shared by every item cloned in this run.
            var helper = new MassCloneHelper();

            if (!(dialogResult is null))
            {
                var items = new List<StatPageItemViewModel>();

                foreach (var a in StatPageItems)
                {
                    if (!a.IsSelected)
                        continue;

                    items.Add(a.MassClone(dialogResult, this, helper).Cast<StatPageItemViewModel>());
                }

                items.ForEach(a => AddItem(a));
            }
        }


        /// <summary>
        /// Builds an empty table of the requested size with NaN width and height, unlike the fixed
        /// sizes of other item kinds. It clears the selection across the page tree, adds the table
        /// with undo and selects it.
        /// </summary>
        private void CreateTableCommandExecute(CreateTableCommandParameter p)
        {
            UnselectAllAndAddItem(
                new StatsTablePageItemViewModel(
                    new StatPageItem { Bounds = new Rect(p.Point.X, p.Point.Y, double.NaN, double.NaN) },
                    new StatsTableViewModel(
                        new StatsTable(p.TableSize.Columns, p.TableSize.Rows, new StatsTableCell[0]),
                        UndoRedoManager,
                        null),
                    UndoRedoManager, this), true).IsSelected = true;
        }

        /// <summary>
        /// Notes containers start at 400×300. The centred variant shifts by half that size, so a
        /// centre of (600,500) gives a top-left of (400,350).
        /// </summary>
        private void AddNotesContainerCommandExecute(Point p)
        {
            UnselectAllAndAddItem(
                new StatPageItemViewModel(
                    new StatPageItem { Bounds = new Rect(p.X, p.Y, 400, 300) },
                    new NotesContainerViewModel(new NotesContainer(), null), UndoRedoManager, this), true).IsSelected = true;
        }

        private void AddNotesContainerCommandExecuteInCenter()
        {
            AddNotesContainerCommands.Execute(VisibleAreaCenter.Shift(-200, -150));
        }

        /// <summary>
        /// Shifts by half of the 800×600 tab size used in AddTabsCommandExecute.
        /// </summary>
        private void AddTabsCommandExecuteInCenter()
        {
            AddTabsCommand.Execute(VisibleAreaCenter.Shift(-400, -300));
        }

        private void AddTabsCommandExecute(Point p)
        {
            UnselectAllAndAddItem(
                new StatPageItemViewModel(
                    new StatPageItem { Bounds = new Rect(p.X, p.Y, 800, 600) },
                    CreateTabs(), UndoRedoManager, this), true).IsSelected = true;
        }

        /// <summary>
        /// The diagram uses the size id last recorded in ConfigPreflopDiagram, and its bounds have
        /// NaN width and height.
        /// </summary>
        private void AddPreflopDiagramCommandExecute(Point p)
        {
            UnselectAllAndAddItem(
                            new PreflopDiagramPageItemViewModel(
                                new StatPageItem { Bounds = new Rect(p.X, p.Y, double.NaN, double.NaN) },
                                new PreflopDiagramViewModel(new PreflopDiagramOptions
                                {
                                    SizeId = Config.ConfigPreflopDiagram.I.LastCreatedDiagramSizeId
                                }, UndoRedoManager, null),
                                UndoRedoManager, this), true).IsSelected = true;
        }

        /// <summary>
        /// The diagram is square, so half of one edge is subtracted on both axes.
        /// </summary>
        private void AddPreflopDiagramCommandExecuteInCenter()
        {
            AddPreflopDiagramCommand.Execute(VisibleAreaCenter.Shift(-PreflopDiagramAllowedSizes.GetPreflopDiagramSize(
                Config.ConfigPreflopDiagram.I.LastCreatedDiagramSizeId).Edge / 2,
                -PreflopDiagramAllowedSizes.GetPreflopDiagramSize(Config.ConfigPreflopDiagram.I.LastCreatedDiagramSizeId).Edge / 2));
        }

        /// <summary>
        /// Hands containers start at 600×600; the centred variant shifts by 300 on each axis.
        /// </summary>
        private void AddHandsContainerCommandExecute(Point p)
        {
            UnselectAllAndAddItem(
                new StatPageItemViewModel(
                    new StatPageItem { Bounds = new Rect(p.X, p.Y, 600, 600) },
                    new HandsContainerViewModel(new HandsContainer(), UndoRedoManager, null),
                    UndoRedoManager, this), true).IsSelected = true;
        }

        private void AddHandsContainerCommandExecuteInCenter()
        {
            AddHandsContainerCommand.Execute(VisibleAreaCenter.Shift(-300, -300));
        }

        /// <summary>
        /// Builds a new page with the same title under the given parent, then clones every item
        /// into it, not just the selected ones. One helper is shared across all of them. Adding the
        /// clones records undo entries on the shared manager.
        /// </summary>
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent,
            MassCloneHelper massCloneHelper)
        {
            var newStatPage = new StatPageViewModel(new StatPage() { Title = Title }, UndoRedoManager, parent);
            StatPageItems.ForEach(a =>
                newStatPage.AddItem(a.MassClone(dialogResult, newStatPage, massCloneHelper).Cast<StatPageItemViewModel>()));
            return newStatPage;
        }

        #endregion

        #region items

        /// <summary>
        /// Returns this page's items plus, recursively, the items of the currently selected page of
        /// each tabs item. Tabs that are not selected are skipped. Union drops duplicates.
        /// </summary>
        public IEnumerable<StatPageItemViewModel> GetAllItems()
        {
            return StatPageItems.Union(
                StatPageItems
                    .Select(x => x.Content)
                    .OfType<PopupViewModel>()
                    .Select(x => x.SelectedStatPage)
                    .NotNull()
                    .SelectMany(x => x.GetAllItems()));
        }

        /// <summary>
        /// A new tabs item starts with a single page named "new tab".
        /// </summary>
        public PopupViewModel CreateTabs()
        {
            return new PopupViewModel(new Popup
            {
                StatPages = new List<StatPage> { new StatPage { Name = "new tab" } }
            }, this);
        }

        /// <summary>
        /// Evaluated lazily over the live selection, and includes both items and cells that carry
        /// display options.
        /// </summary>
        public IEnumerable<IHasDisplayOptionsViewModel> GetSelectedDisplayOptionsProviders()
        {
            return selectedChildElements.OfType<IHasDisplayOptionsViewModel>();
        }

        /// <summary>
        /// UnselectAll clears selection from the root page, so a new item becomes the only
        /// selection in the whole page tree.
        /// </summary>
        public StatPageItemViewModel UnselectAllAndAddItem(StatPageItemViewModel item, bool pushUndo = true)
        {
            UnselectAll();
            return AddItem(item, pushUndo);
        }

        public StatPageItemViewModel AddItem(StatPageItemViewModel item, bool pushUndo = true)
        {
            return InsertItem(item, StatPageItems.Count, pushUndo);
        }

        /// <summary>
        /// The undo entry, which removes the item again, is pushed before the insert. Selection
        /// events are always hooked, and focused-cell events are hooked only for table items. index
        /// must lie between 0 and Count.
        /// </summary>
        public StatPageItemViewModel InsertItem(StatPageItemViewModel item, int index, bool pushUndo = true)
        {
            if (pushUndo)
                UndoRedoManager.Push(new UndoRedoOperation<StatPageViewModel>(x => x.RemoveItem(item)), this, "");

            StatPageItems.Insert(index, item);
            item.Selected += OnItemSelected;
            item.Unselected += OnItemUnselected;

            var statsTableItem = item as StatsTablePageItemViewModel;
            if (statsTableItem != null)
            {
                var statsTable = (StatsTableViewModel)statsTableItem.Content;
                statsTable.GotFocusedCell += OnGotFocusedCell;
                statsTable.LostFocusedCell += OnLostFocusedCell;
            }

            item.Parent = this;
            return item;
        }

        /// <summary>
        /// An item that is not on this page is ignored and no undo entry is made. The undo entry
        /// puts the item back at its original index. Events hooked by InsertItem are removed, and
        /// the editor, when present, is told the item is gone.
        /// </summary>
        public void RemoveItem(StatPageItemViewModel item)
        {
            var index = StatPageItems.IndexOf(item);
            if (index == -1)
                return;

            UndoRedoManager.Push(new UndoRedoOperation<StatPageViewModel>(x => x.InsertItem(item, index, true)), this, "");

            StatPageItems.RemoveAt(index);
            item.Selected -= OnItemSelected;
            item.Unselected -= OnItemUnselected;

            var statsTableItem = item as StatsTablePageItemViewModel;
            if (statsTableItem != null)
            {
                var statsTable = (StatsTableViewModel)statsTableItem.Content;
                statsTable.GotFocusedCell -= OnGotFocusedCell;
                statsTable.LostFocusedCell -= OnLostFocusedCell;
            }

            var editor = Editor;
            if (editor != null)
                editor.OnStatPageItemRemoved(item);
        }

        /// <summary>
        /// True for more than one selected item, more than one selected cell across this page's
        /// tables, or one of each. Example: 1 selected item and 1 selected cell gives 1+1=2, so the
        /// result is true. Cells in nested tabs are not counted.
        /// </summary>
        public bool HasMultipleSelection()
        {
            var selectedItemsCount = StatPageItems.Count(x => x.IsSelected);
            if (selectedItemsCount > 1)
                return true;

            var selectedCellsCount = StatPageItems
                .OfType<StatsTablePageItemViewModel>()
                .SelectMany(x => ((StatsTableViewModel)x.Content).SelectedCells)
                .Count();
            if (selectedCellsCount > 1)
                return true;

            return selectedCellsCount + selectedItemsCount > 1;
        }

        /// <summary>
        /// Only drags that carry a page item are accepted.
        /// </summary>
        public bool OnDragOver(DragInfo obj)
        {
            return obj.GetData<StatPageItemViewModel>() != null;
        }

        /// <summary>
        /// Moves the dropped item to the drop point, adds it with undo and selects it, keeping any
        /// existing selection.
        /// </summary>
        public void Receive(DragInfo dragData)
        {
            var item = dragData.GetData<StatPageItemViewModel>();
            if (item == null)
                return;

            item.Bounds.X = dragData.DropPoint.X;
            item.Bounds.Y = dragData.DropPoint.Y;
            item.Parent = this;
            AddItem(item, true).IsSelected = true;
        }

        public IEnumerable<object> GetChildren()
        {
            return StatPageItems;
        }

        /// <summary>
        /// Uses the point where the context menu was opened.
        /// </summary>
        public void AddTable(int columns, int rows)
        {
            CreateTableCommand.Execute(new CreateTableCommandParameter(ContextMenuOpenPoint.X, ContextMenuOpenPoint.Y, columns, rows));
        }

        /// <summary>
        /// Only tables directly on this page are included; nested tab pages are not.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetSelectedCells()
        {
            return StatPageItems
                .OfType<StatsTablePageItemViewModel>()
                .Select(x => x.Content)
                .OfType<StatsTableViewModel>()
                .SelectMany(x => x.SelectedCells);
        }

        public IEnumerable<StatsTableViewModel> GetStatsTables()
        {
            return StatPageItems
                .OfType<StatsTablePageItemViewModel>()
                .Select(x => x.Content)
                .Cast<StatsTableViewModel>();
        }

        /// <summary>
        /// Gathers filter containers from three places: direct item content, content of table
        /// cells, and, recursively, nested popups.
        /// </summary>
        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            var contents = StatPageItems.Select(x => x.Content);

            return contents.OfType<IFilterContainer>()
                .Union(contents
                    .OfType<StatsTableViewModel>()
                    .SelectMany(x => x.Cells)
                    .Select(x => x.Content)
                    .OfType<IFilterContainer>())
                .Union(contents
                    .OfType<PopupViewModel>()
                    .SelectMany(x => x.GetAllFilterContainers()));
        }

        /// <summary>
        /// Direct filter containers each contribute one id; multi-filter contents such as popups
        /// contribute their own lists. Union removes repeated ids.
        /// </summary>
        public IEnumerable<int> GetFilterIds()
        {
            return StatPageItems
                .Select(x => x.Content)
                .OfType<IFilterContainer>()
                .Select(x => x.FilterId)
                .Union(StatPageItems
                    .Select(x => x.Content)
                    .OfType<IMultipleFiltersContainer>()
                    .SelectMany(x => x.GetFilterIds()));
        }

        #endregion

        #region selection

        /// <summary>
        /// Central handler for clicks on items and cells. Shift alone on a cell, when the selection
        /// is empty or ends in a cell, selects the range from the anchor cell. Ctrl, or Shift in
        /// other cases, moves the focused element into the selection and toggles the clicked one. A
        /// plain click on something other than the focused element replaces the selection and
        /// focus. Clicking the focused element changes nothing.
        /// </summary>
        public void OnSelectionInitiated(SelectionInitiatedArgs e)
        {
            if (IsInnerStatPage)
                return;

            // Set before any selection changes so that OnItemSelected, OnItemUnselected and
            // OnGotFocusedCell leave selectedChildElements to this method.
            isDraggingInitiated = true;

            if (e.IsControlPressed || e.IsShiftPressed)
            {
                if (!e.IsControlPressed && e.Source is StatsTableCellViewModel
                    && (selectedChildElements.Count <= 0 || selectedChildElements.LastOrDefault() is StatsTableCellViewModel))
                {
                    var clickedCell = (StatsTableCellViewModel)e.Source;
                    var startCell = firstSelectedCell;

                    UnselectAll();
                    ClearFocus();

                    // A range is built only when the anchor exists and is in the same table;
                    // otherwise the click just clears. Example: anchor at column 1, row 3 and a
                    // click at column 4, row 0 pass (1,0,4,3) to GetCells.
                    if (startCell != null && clickedCell.ParentTable == startCell.ParentTable)
                    {
                        var minColumn = Math.Min(startCell.Column, clickedCell.Column);
                        var minRow = Math.Min(startCell.Row, clickedCell.Row);
                        var maxColumn = Math.Max(startCell.Column, clickedCell.Column);
                        var maxRow = Math.Max(startCell.Row, clickedCell.Row);

                        clickedCell.ParentTable.GetCells(minColumn, minRow, maxColumn, maxRow).ForEach(x => SelectElement(x));
                    }

                    clickedCell.ParentTable.UpdateSelectionBorders();
                    FocusedStatsTable = clickedCell.ParentTable;
                }
                else
                {
                    // The previously focused element joins the selection before focus is dropped,
                    // so ctrl-clicking keeps it selected.
                    var focused = FocusedElement;
                    if (focused is ISelectable)
                    {
                        ClearFocus();
                        SelectElement((ISelectable)focused);

                        if (focused is StatsTableCellViewModel)
                            ((StatsTableCellViewModel)focused).ParentTable.UpdateSelectionBorders();
                    }
                    else
                        ClearFocus();

                    // Toggle behaviour. Only a newly selected cell becomes the anchor for later
                    // shift-clicks.
                    if (e.Source.IsSelected)
                        UnselectElement(e.Source);
                    else
                    {
                        SelectElement(e.Source);

                        if (e.Source is StatsTableCellViewModel)
                            firstSelectedCell = (StatsTableCellViewModel)e.Source;
                    }

                    var sourceCell = e.Source as StatsTableCellViewModel;
                    if (sourceCell != null)
                    {
                        sourceCell.ParentTable.UpdateSelectionBorders();
                        FocusedStatsTable = sourceCell.ParentTable;
                    }
                }
            }
            else if ((object)e.Source != FocusedElement)
            {
                // A right click reselects a cell only when its table has at most one selected
                // cell, so a multi-cell selection survives for the context menu. Right clicks on
                // anything else change nothing.
                if (e.IsRightButtonPressed)
                {
                    var cell = e.Source as StatsTableCellViewModel;
                    if (cell != null && cell.ParentTable.SelectedCells.Count <= 1)
                    {
                        ClearFocus();
                        UnselectAll();
                        SelectElement(cell);
                        SetFocus(cell);
                    }
                }
                else
                {
                    ClearFocus();
                    UnselectAll();
                    SelectElement(e.Source);

                    if (e.Source is IFocusable)
                        SetFocus((IFocusable)e.Source);

                    if (e.Source is StatsTableCellViewModel)
                        firstSelectedCell = (StatsTableCellViewModel)e.Source;
                }
            }

            // Reached on every path except the inner-page early return.
            e.Handled = true;
            isDraggingInitiated = false;
        }

        /// <summary>
        /// Acts only on the focused cell. For each entity kind whose id the cell holds and which is
        /// valid, it opens that kind's editor. A text cell also switches into edit mode.
        /// </summary>
        public void OnDoubleClick()
        {
            if (IsInnerStatPage)
                return;

            var cell = FocusedElement as StatsTableCellViewModel;
            if (cell == null)
                return;

            ShowEntityEditor<Filter>(cell);
            ShowEntityEditor<Badge>(cell);
            ShowEntityEditor<ExpressionStat>(cell);

            var text = cell.Content as TextCellContentViewModel;
            if (text != null)
                text.IsInEditMode = true;
        }

        private void ShowEntityEditor<T>(StatsTableCellViewModel cell) where T : MultiEntity
        {
            // An id of 0 means none: either the content is not a container of T or it holds no
            // entity.
            var entityId = (cell.Content as IMultiEntityContainer<T>)?.EntityId ?? 0;
            if (entityId != 0 && MultyEntityExtensions.IsValidEntityId<T>(entityId))
                Workflow.Get<IMultiEntityEditorService<T>>().ShowEditor(MultyEntityExtensions.GetEntity<T>(entityId));
        }

        /// <summary>
        /// SelectedStatsTable and SelectedStatPageItem are always updated, but the item enters the
        /// selection list only when OnSelectionInitiated is not already managing it.
        /// </summary>
        private void OnItemSelected(StatPageItemViewModel item)
        {
            if (item.Content is StatsTableViewModel)
                SelectedStatsTable = (StatsTableViewModel)item.Content;

            SelectedStatPageItem = item;

            if (isDraggingInitiated)
                return;

            selectedChildElements.AddIfNotContains(item);
        }

        /// <summary>
        /// SelectedStatPageItem is cleared only if it was this item; SelectedStatsTable is left as
        /// it was.
        /// </summary>
        private void OnItemUnselected(StatPageItemViewModel item)
        {
            if (SelectedStatPageItem == item)
                SelectedStatPageItem = null;

            if (isDraggingInitiated)
                return;

            selectedChildElements.RemoveAll(x => x == item);
        }

        /// <summary>
        /// Clears focus only if it still points at the cell that lost it, so a newer focus
        /// elsewhere survives.
        /// </summary>
        private void OnLostFocusedCell(StatsTableCellViewModel cell)
        {
            if (FocusedCell == cell)
                FocusedCell = null;

            if (FocusedElement == cell)
                FocusedElement = null;
        }

        /// <summary>
        /// A cell taking focus on its own makes it the only selection in the page tree.
        /// FocusedElement is set last, and its setter then updates FocusedCell and
        /// FocusedStatsTable. It does not move the shift-click anchor.
        /// </summary>
        private void OnGotFocusedCell(StatsTableCellViewModel cell)
        {
            if (isDraggingInitiated)
                return;

            UnselectAll();
            ClearFocus();
            selectedChildElements.Add(cell);
            cell.IsSelected = true;
            FocusedElement = cell;
        }

        /// <summary>
        /// One element makes itself the properties source. Two or more, with at least two carrying
        /// display options, make the shared defaults the source. Any other case gives null; for
        /// example, two elements of which only one has display options.
        /// </summary>
        private void OnSelectedChildElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (selectedChildElements.Count == 1)
                SelectedPropertiesProvider = selectedChildElements[0];
            else if (selectedChildElements.Count > 0 && selectedChildElements.CountAtLeast(2, x => x is IHasDisplayOptionsViewModel))
                SelectedPropertiesProvider = DefaultDisplayOptionsProvider;
            else
                SelectedPropertiesProvider = null;
        }

        private void ClearFocus()
        {
            if (FocusedElement != null)
                FocusedElement.IsFocused = false;

            FocusedElement = null;
        }

        private void SetFocus(IFocusable element)
        {
            element.IsFocused = true;
            FocusedElement = element;
        }

        /// <summary>
        /// Unselection always starts from the root page (this page when it is the root), so
        /// selections inside nested tabs are cleared as well.
        /// </summary>
        private void UnselectAll()
        {
            // When no root page is found, this page serves as the root.
            var rootStatPage = ViewModelTreeHelper.FindRootParent<StatPageViewModel>(this) ?? this;
            if (rootStatPage != null)
                rootStatPage.UnselectAllAndChilds();
        }

        /// <summary>
        /// Iterates over a copy, because clearing IsSelected raises item handlers that remove
        /// entries from selectedChildElements. It then recurses only into nested tab pages whose
        /// IsSelected is true.
        /// </summary>
        public void UnselectAllAndChilds()
        {
            selectedChildElements.ToList().ForEach(x => x.IsSelected = false);
            selectedChildElements.Clear();

            StatPageItems
                .Select(x => x.Content)
                .OfType<PopupViewModel>()
                .SelectMany(x => x.StatPages)
                .Where(x => x.IsSelected)
                .ForEach(x => x.UnselectAllAndChilds());
        }

        /// <summary>
        /// AddIfNotContains keeps an element from being listed twice when it is selected again.
        /// </summary>
        private void SelectElement(ISelectable element)
        {
            element.IsSelected = true;
            selectedChildElements.AddIfNotContains(element);
        }

        private void UnselectElement(ISelectable element)
        {
            element.IsSelected = false;
            selectedChildElements.RemoveIfExists(element);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Clears selection across the whole page tree, then reports this page to the editor as the
        /// selected working-area element.
        /// </summary>
        public void OnEmptySpaceClick()
        {
            UnselectAll();
            Editor.OnItemInWorkingAreaSelected(this);
        }

        public override string ToString()
        {
            return Title;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsItemsCollectionEmpty = StatPageItems.Count == 0;
        }

        /// <summary>
        /// When a text cell is focused, Return opens edit mode and a text key seeds the edit buffer
        /// with that character before opening it. The modifier test is an exact comparison, so
        /// Ctrl+Shift still counts as typing. Delete on a top-level page runs the delete-selected
        /// command and the key is reported as handled.
        /// </summary>
        public bool OnKeyPressed(KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Alt
                && (e.Key.IsText() || e.Key == Key.Return))
            {
                var statsTableCell = FocusedElement as StatsTableCellViewModel;
                if (statsTableCell != null)
                {
                    var text = statsTableCell.Content as TextCellContentViewModel;
                    if (text != null)
                    {
                        if (e.Key == Key.Return)
                            text.IsInEditMode = true;
                        else
                        {
                            // The character is upper case when Shift is the only modifier and
                            // lower case otherwise, since ToUpper followed by ToLower yields lower
                            // case.
                            text.EditableCharBuf =
                                (Keyboard.Modifiers == ModifierKeys.Shift
                                    ? e.Key.ToChar().ToString().ToUpper()
                                    : e.Key.ToChar().ToString().ToUpper().ToLower());
                            text.IsInEditMode = true;
                        }

                        return true;
                    }
                }
            }

            if (e.Key == Key.Delete && !IsInnerStatPage)
            {
                DeleleSelectedItemsCommand.Execute(null);
                return true;
            }

            return false;
        }

        #endregion

    }
}
