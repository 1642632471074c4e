using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// The action rows and street details a filter sets for one street. The rows are alternatives;
	/// the last row is always an empty one, where a new alternative is begun.
	/// </summary>
	public class StreetFilterOptionsViewModel : ViewModelBase<StreetFilterOptions>
	{
		private readonly UndoRedoManager undoRedoManager;
		private StreetDetailsViewModel streetDetails;

		public StreetFilterOptionsViewModel(StreetFilterOptions model, Streets street, UndoRedoManager undoRedoManager) : base(model, false)
		{
			Street = street;
			this.undoRedoManager = undoRedoManager;
			ActionRows = new ObservableCollection<ActionRowViewModel>();
			SetModel(model);
		}

		public Streets Street { get; }

		public ObservableCollection<ActionRowViewModel> ActionRows { get; }

		public StreetDetailsViewModel StreetDetails
		{
			get { return streetDetails; }
			set
			{
				streetDetails = value;
				RaisePropertyChanged(nameof(StreetDetails));
			}
		}

		public override void SetModel(StreetFilterOptions model)
		{
			ActionRows.Clear();
			foreach (ActionRow row in model.ActionRows.Where(x => x.Actions.Count > 0))
				ActionRows.Add(new ActionRowViewModel(row, undoRedoManager, this));
			StreetDetails = new StreetDetailsViewModel(model.StreetDetails);
			UpdateEmptyRow();
		}

		/// <summary>
		/// Rows without actions are left out, as are details that set no range.
		/// </summary>
		public override StreetFilterOptions GetModel(StreetFilterOptions model)
		{
			model.Street = Street;
			model.ActionRows = ActionRows.Where(x => x.Actions.Count > 0).Select(x => x.GetModel()).ToList();
			StreetDetails details = StreetDetails.GetModel();
			model.StreetDetails = details.InitialPlayersCountRange == null && details.InitialPotRange == null ? null : details;
			return model;
		}

		public void OnChildRowItemsChanged(ActionRowViewModel row)
		{
			UpdateEmptyRow();
		}

		/// <summary>
		/// Appends an empty row when the last one holds actions, and drops the last row when it and
		/// the one before it are both empty.
		/// </summary>
		private void UpdateEmptyRow()
		{
			if (ActionRows.Count == 0 || !ActionRows.Last().IsActionsEmpty)
			{
				var row = new ActionRowViewModel(new ActionRow(), undoRedoManager, this);
				ActionRows.Add(row);
				Workflow.EventAggregator.GetEvent<ActionRowAdded>().Publish(row);
			}
			else if (ActionRows.Count > 1 && ActionRows.PrevLast().IsActionsEmpty)
			{
				ActionRows.RemoveAt(ActionRows.Count - 1);
			}

			for (int i = 0; i < ActionRows.Count; i++)
				ActionRows[i].IsFirstInList = i == 0;
		}
	}
}
