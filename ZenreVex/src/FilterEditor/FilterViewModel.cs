using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Edits a filter in the filter editor: its name, the actions on each street, the hand strength
	/// expression, the bet sizes and the board groups its stats are split by. Every part shares
	/// the editor's undo history. The hand options and the preflop range are kept as they are.
	/// </summary>
	public class FilterViewModel : MultiEntityViewModel<Filter>, IUndoRedoScope
	{
		/// <summary>
		/// Made before the base constructor loads the model into the parts that use it.
		/// </summary>
		private readonly UndoRedoManager undoRedoManager = new UndoRedoManager();

		private FilterActionTabViewModel actionTab;
		private HandStrengthExpressionPanelViewModel handStrength;
		private BetSizingTabViewModel betSizingTab;
		private AvailableFilterGroupsViewModel availableGroups;
		private SelectedFilterGroupsViewModel boardGroups;
		private SelectedFilterGroupsViewModel diagramGroups;

		public FilterViewModel(Filter model) : base(model)
		{
		}

		public UndoRedoManager UndoRedoManager => undoRedoManager;

		public override void SetModel(Filter model)
		{
			base.SetModel(model);
			ActionTab = new FilterActionTabViewModel(model, undoRedoManager);
			// The panel adds a blank cell to an empty card, so it works on a copy.
			HandStrength = new HandStrengthExpressionPanelViewModel(model.HandStregth.Card.CloneByProto(), undoRedoManager);
			BetSizingTab = new BetSizingTabViewModel(model, undoRedoManager);
			AvailableGroups = new AvailableFilterGroupsViewModel(undoRedoManager);
			BoardGroups = new SelectedFilterGroupsViewModel(model.BoardGroupsIds.GetEntities<FilterGroup>().NotNull().ToList(), undoRedoManager, null);
			DiagramGroups = new SelectedFilterGroupsViewModel(model.GroupsIds.GetEntities<FilterGroup>().NotNull().ToList(), undoRedoManager, null);
		}

		/// <summary>
		/// An expression whose cells set nothing is saved as an empty card.
		/// </summary>
		public override Filter GetModel(Filter model)
		{
			base.GetModel(model);
			ActionTab.GetModel(model);
			model.HandStregth.Card = HandStrength.GetModel() ?? new HandStrengthCard();
			BetSizingTab.GetModel(model);
			model.BoardGroupsIds = BoardGroups.GetModel().Select(x => x.Id).ToList();
			model.GroupsIds = DiagramGroups.GetModel().Select(x => x.Id).ToList();
			return model;
		}

		public FilterActionTabViewModel ActionTab
		{
			get { return actionTab; }
			set
			{
				actionTab = value;
				RaisePropertyChanged(nameof(ActionTab));
			}
		}

		public HandStrengthExpressionPanelViewModel HandStrength
		{
			get { return handStrength; }
			set
			{
				handStrength = value;
				RaisePropertyChanged(nameof(HandStrength));
			}
		}

		public BetSizingTabViewModel BetSizingTab
		{
			get { return betSizingTab; }
			set
			{
				betSizingTab = value;
				RaisePropertyChanged(nameof(BetSizingTab));
			}
		}

		public AvailableFilterGroupsViewModel AvailableGroups
		{
			get { return availableGroups; }
			set
			{
				availableGroups = value;
				RaisePropertyChanged(nameof(AvailableGroups));
			}
		}

		/// <summary>
		/// The board groups the filter's stats are split by; none means those of ConfigBoardGroups.
		/// </summary>
		public SelectedFilterGroupsViewModel BoardGroups
		{
			get { return boardGroups; }
			set
			{
				boardGroups = value;
				RaisePropertyChanged(nameof(BoardGroups));
			}
		}

		/// <summary>
		/// The board groups the filter's postflop diagram is split into.
		/// </summary>
		public SelectedFilterGroupsViewModel DiagramGroups
		{
			get { return diagramGroups; }
			set
			{
				diagramGroups = value;
				RaisePropertyChanged(nameof(DiagramGroups));
			}
		}

		public ICommand UndoCommand => new RelayCommand(undoRedoManager.Undo, () => undoRedoManager.HasUndoOperations);

		public ICommand RedoCommand => new RelayCommand(undoRedoManager.Redo, () => undoRedoManager.HasRedoOperations);

		/// <summary>
		/// Tests the filter as it is edited, on the stored hands.
		/// </summary>
		public ICommand TestCommand => new RelayCommand(() => TestFilterSevice.ShowTest(GetModel()));

		public ICommand AddBoardGroupCommand => new RelayCommand<FilterGroupViewModel>(x => AddGroup(BoardGroups, x), x => x != null);

		public ICommand RemoveBoardGroupCommand => new RelayCommand<FilterGroupViewModel>(x => BoardGroups.Items.Remove(x));

		public ICommand AddDiagramGroupCommand => new RelayCommand<FilterGroupViewModel>(x => AddGroup(DiagramGroups, x), x => x != null);

		public ICommand RemoveDiagramGroupCommand => new RelayCommand<FilterGroupViewModel>(x => DiagramGroups.Items.Remove(x));

		/// <summary>
		/// A group already in the list is not added twice.
		/// </summary>
		private static void AddGroup(SelectedFilterGroupsViewModel groups, FilterGroupViewModel group)
		{
			if (groups.Items.All(x => x.Model.Id != group.Model.Id))
				groups.AddItem(new FilterGroupViewModel(group.Model));
		}
	}
}
