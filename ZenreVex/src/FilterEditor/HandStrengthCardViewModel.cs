using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// A bracketed part of a hand strength expression: cells, operators and nested cards in
	/// reading order. A card passes on the requests of the cards nested in it, so the panel hears
	/// those of every card through its top-level ones.
	/// </summary>
	public class HandStrengthCardViewModel : ViewModelBase<HandStrengthCard>, ISelectable
	{
		private readonly UndoRedoManager undoRedoManager;
		private bool isSelected;
		private bool isFirstItem;
		private bool isRootCard;
		private int treeLevel;
		private bool isReplacingItems;

		/// <summary>
		/// Raised when the card may have become empty or stopped being empty.
		/// </summary>
		public event Action<HandStrengthCardViewModel> RequireUpdateEmptyCard = delegate { };

		/// <summary>
		/// Raised when cards were nested into the card or taken out of it.
		/// </summary>
		public event Action<HandStrengthCardViewModel> RequireUpdateTreeCount = delegate { };

		/// <summary>
		/// A null model gives an empty card.
		/// </summary>
		public HandStrengthCardViewModel(HandStrengthCard model, UndoRedoManager undoRedoManager, object parent) : base(model, false, parent)
		{
			this.undoRedoManager = undoRedoManager;
			Items = new ObservableCollection<object>();
			if (model != null)
				SetModel(model);
		}

		/// <summary>
		/// HandStrengthCardCellViewModel, HandStrengthCardOperatorViewModel and nested
		/// HandStrengthCardViewModel items.
		/// </summary>
		public ObservableCollection<object> Items { get; }

		public override void SetModel(HandStrengthCard model)
		{
			foreach (ProtoObject item in model.Items)
			{
				if (item is HandStrengthCardCell cell)
					AddItem(new HandStrengthCardCellViewModel(cell, this));
				else if (item is HandStrengthCardOperator cardOperator)
					AddItem(new HandStrengthCardOperatorViewModel(cardOperator, undoRedoManager, this));
				else if (item is HandStrengthCard card)
					AddItem(new HandStrengthCardViewModel(card, undoRedoManager, this));
			}
		}

		public override HandStrengthCard GetModel(HandStrengthCard model)
		{
			model.Items = Items.Select(x =>
			{
				if (x is HandStrengthCardCellViewModel cell)
					return cell.GetModel();
				if (x is HandStrengthCardOperatorViewModel cardOperator)
					return (ProtoObject)cardOperator.GetModel();
				return ((HandStrengthCardViewModel)x).GetModel();
			}).ToList();
			return model;
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				RaisePropertyChanged(nameof(IsSelected));
			}
		}

		public bool IsFirstItem
		{
			get { return isFirstItem; }
			set
			{
				isFirstItem = value;
				RaisePropertyChanged(nameof(IsFirstItem));
			}
		}

		public bool IsRootCard
		{
			get { return isRootCard; }
			set
			{
				isRootCard = value;
				RaisePropertyChanged(nameof(IsRootCard));
			}
		}

		/// <summary>
		/// 1 for a top-level card, one more for each card it is nested in.
		/// </summary>
		public int TreeLevel
		{
			get { return treeLevel; }
			set
			{
				treeLevel = value;
				RaisePropertyChanged(nameof(TreeLevel));
			}
		}

		/// <summary>
		/// True when no cell of the card or of its nested cards sets a condition.
		/// </summary>
		public bool IsEmpty => GetAllCells().All(x => x.IsEmpty);

		/// <summary>
		/// True when the card holds one cell, maybe with operators, and no nested card.
		/// </summary>
		public bool ContainsSingleCell => !Items.OfType<HandStrengthCardViewModel>().Any() && Items.OfType<HandStrengthCardCellViewModel>().Count() == 1;

		public void AddItem(object item)
		{
			InsertItem(Items.Count, item);
		}

		/// <summary>
		/// The item now stands in this card.
		/// </summary>
		public void InsertItem(int index, object item)
		{
			if (item is HandStrengthCardViewModel card)
			{
				card.Parent = this;
				card.RequireUpdateEmptyCard += PassOnRequireUpdateEmptyCard;
				card.RequireUpdateTreeCount += PassOnRequireUpdateTreeCount;
			}
			else if (item is HandStrengthCardCellViewModel cell)
			{
				cell.Parent = this;
				cell.PropertyChanged += CellChanged;
			}
			else
			{
				((HandStrengthCardOperatorViewModel)item).Parent = this;
			}

			Items.Insert(index, item);
			OnItemsChanged(item);
		}

		public void RemoveItem(object item)
		{
			if (!Items.Remove(item))
				return;

			if (item is HandStrengthCardViewModel card)
			{
				card.RequireUpdateEmptyCard -= PassOnRequireUpdateEmptyCard;
				card.RequireUpdateTreeCount -= PassOnRequireUpdateTreeCount;
			}
			else if (item is HandStrengthCardCellViewModel cell)
			{
				cell.PropertyChanged -= CellChanged;
			}

			OnItemsChanged(item);
		}

		/// <summary>
		/// The cells of the card and of its nested cards, in reading order.
		/// </summary>
		public IEnumerable<HandStrengthCardCellViewModel> GetAllCells()
		{
			foreach (object item in Items)
			{
				if (item is HandStrengthCardCellViewModel cell)
					yield return cell;
				else if (item is HandStrengthCardViewModel card)
					foreach (HandStrengthCardCellViewModel nestedCell in card.GetAllCells())
						yield return nestedCell;
			}
		}

		/// <summary>
		/// The cards nested in this one at any depth; the card itself is not among them.
		/// </summary>
		public IEnumerable<HandStrengthCardViewModel> GetAllCards()
		{
			foreach (HandStrengthCardViewModel card in Items.OfType<HandStrengthCardViewModel>())
			{
				yield return card;
				foreach (HandStrengthCardViewModel nestedCard in card.GetAllCards())
					yield return nestedCard;
			}
		}

		public bool ContainsChild(object item)
		{
			return Items.Contains(item) || Items.OfType<HandStrengthCardViewModel>().Any(x => x.ContainsChild(item));
		}

		public void UpdateChildTreeLevels()
		{
			foreach (HandStrengthCardViewModel card in Items.OfType<HandStrengthCardViewModel>())
			{
				card.TreeLevel = TreeLevel + 1;
				card.UpdateChildTreeLevels();
			}
		}

		public void UnselectAllChildren()
		{
			foreach (object item in Items)
			{
				if (item is ISelectable selectable)
					selectable.IsSelected = false;
				if (item is HandStrengthCardViewModel card)
					card.UnselectAllChildren();
			}
		}

		/// <summary>
		/// Negates the card: a leading Not is taken away again; a card of one cell gets a Not
		/// before it; the items of any other card are nested into a new card with a Not before it.
		/// </summary>
		public void AddNot()
		{
			var items = Items.ToList();
			if (items.FirstOrDefault() is HandStrengthCardOperatorViewModel first && first.SelectedOperator == HandStrengthOperators.Not)
			{
				items.RemoveAt(0);
			}
			else
			{
				var not = new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator { Operator = HandStrengthOperators.Not }, undoRedoManager, this);
				if (!ContainsSingleCell)
				{
					var group = new HandStrengthCardViewModel(null, undoRedoManager, this);
					items.ForEach(group.AddItem);
					items = new List<object> { group };
				}
				items.Insert(0, not);
			}

			ReplaceItems(items);
		}

		/// <summary>
		/// Puts items in place of the card's items as one undoable step.
		/// </summary>
		private void ReplaceItems(List<object> items)
		{
			var previous = Items.ToList();
			using (new UndoTransaction(undoRedoManager, "HandStrengthCard.ReplaceItems"))
			{
				undoRedoManager.Push(x => x.ReplaceItems(previous), this, "");
				// The requests wait until the card holds its new items.
				isReplacingItems = true;
				previous.ForEach(RemoveItem);
				items.ForEach(AddItem);
				isReplacingItems = false;
				RequireUpdateEmptyCard(this);
				RequireUpdateTreeCount(this);
			}
		}

		private void OnItemsChanged(object item)
		{
			if (isReplacingItems)
				return;

			RequireUpdateEmptyCard(this);
			if (item is HandStrengthCardViewModel)
				RequireUpdateTreeCount(this);
		}

		private void CellChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(HandStrengthCardCellViewModel.IsEmpty))
				RequireUpdateEmptyCard(this);
		}

		private void PassOnRequireUpdateEmptyCard(HandStrengthCardViewModel card)
		{
			RequireUpdateEmptyCard(card);
		}

		private void PassOnRequireUpdateTreeCount(HandStrengthCardViewModel card)
		{
			RequireUpdateTreeCount(card);
		}
	}
}
