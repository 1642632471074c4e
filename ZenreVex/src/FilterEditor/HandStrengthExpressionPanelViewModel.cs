/*
 * Edits a hand-strength boolean expression as a list of top-level cards, each wrapping a
 * HandStrengthCard whose items are cells, operators or nested cards, and GetModel turns that list
 * back into a single model. Selection events pick or toggle top-level cards, and the And, Or, Not,
 * Ungroup and Remove commands reshape the list, with each card insert or removal pushing its
 * inverse onto the shared UndoRedoManager. Every change to Cards re-runs the bookkeeping that
 * marks root and first cards, recomputes nesting depth and the IsDefault flag, and re-subscribes
 * card events. UpdateEmptyCard keeps one empty card at the end of the list as the slot for new
 * input.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthExpressionPanelViewModel : ViewModelBase<HandStrengthCard>, ISelectionScope
    {
        /// <summary>
        /// The same manager is passed to every card and operator view model built here, so their
        /// edits and the panel's share one undo history.
        /// </summary>
        [UndoRedoTestIgnore]
        private readonly UndoRedoManager undoRedoManager;

        private ObservableCollection<HandStrengthCardViewModel> cards;
        /// <summary>
        /// The single card that commands such as Not act on; separate from the IsSelected flags,
        /// which can mark several cards at once for grouping.
        /// </summary>
        private HandStrengthCardViewModel selectedCard;
        private bool isDefault;
        private int maxCardsTreeLevel;

        private ICommand _andCommand;
        private ICommand _orCommand;
        private ICommand _notCommand;
        private ICommand _ungroupCommand;
        private RelayCommand<HandStrengthCardViewModel> _removeCardCommand;

        public HandStrengthExpressionPanelViewModel(HandStrengthCard model, UndoRedoManager undoRedoManager) : base(model, false)
        {
            this.undoRedoManager = undoRedoManager;
            Cards = new ObservableCollection<HandStrengthCardViewModel>();
            // Both handlers are attached before SetModel runs, so the first cards added there
            // already trigger the bookkeeping and event subscription.
            Cards.CollectionChanged += SelectedCards_OnCollectionChange;
            Cards.CollectionChanged += SubscribeCards;
            InitializeCommands();
            SetModel(model);
        }

        public override void SetModel(HandStrengthCard model)
        {
            // An empty model still gets one cell so the first card has a cell to select below.
            if (model.Items.Count == 0) model.Items.Add(new HandStrengthCardCell());

            // The whole model becomes one top-level card; Cards is not cleared first, so each call
            // appends.
            Cards.Add(new HandStrengthCardViewModel(model, undoRedoManager, this));

            UpdateEmptyCard();
            Cards.First().GetAllCells().First().IsSelected = true;

            SelectedCard = Cards.First();
            UpdateIsDefaultProperty();
            UpdateMaxTreeLevel();
        }

        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            // Returns null when every card is empty. Cards left ungrouped are saved joined by Or,
            // the operator that adjacent operators merge into.
            var filled = Cards.Where(x => !x.IsEmpty).Select(x => x.GetModel()).ToList();
            if (filled.Count <= 1)
                return filled.FirstOrDefault();

            var card = new HandStrengthCard();
            foreach (var child in filled)
            {
                if (card.Items.Count > 0)
                    card.Items.Add(new HandStrengthCardOperator { Operator = HandStrengthOperators.Or });
                // A filled card with one item contributes that item directly; otherwise the card
                // is nested whole. Example: cards A (one cell) and B (cell, And, cell) give [A's
                // cell, Or, B].
                card.Items.AddRange(child.Items.Count == 1 ? child.Items : new List<ProtoObject> { child });
            }

            return card;
        }


        public ObservableCollection<HandStrengthCardViewModel> Cards
        {
            get { return cards; }
            set
            {
                cards = value;
                RaisePropertyChanged("Cards");
            }
        }

        [UndoRedoTestIgnore]
        public HandStrengthCardViewModel SelectedCard
        {
            get { return selectedCard; }
            set
            {
                selectedCard = value;
                RaisePropertyChanged("SelectedCard");
            }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        public int MaxCardsTreeLevel
        {
            get { return maxCardsTreeLevel; }
            set
            {
                maxCardsTreeLevel = value;
                RaisePropertyChanged("MaxCardsTreeLevel");
            }
        }

        private void InitializeCommands()
        {
            // Grouping needs at least two selected top-level cards; empty ones count here, though
            // GroupSelection later drops them.
            AndCommand = new RelayCommand(AddGroupWithAndOperator, () => Cards.CountAtLeast(2, x => x.IsSelected));
            OrCommand = new RelayCommand(AddGroupWithOrOperator, () => Cards.CountAtLeast(2, x => x.IsSelected));
            NotCommand = new RelayCommand(() => SelectedCard.AddNot(), () => SelectedCard != null && !SelectedCard.IsEmpty);
            // Offered only when some selected card holds more than a single cell.
            UngroupCommand = new RelayCommand(() => Ungroup(Cards.Where(x => x.IsSelected).ToList()), () => Cards.Any(x => x.IsSelected && !x.ContainsSingleCell));
            // The last remaining card and empty cards, including the trailing input slot, cannot
            // be removed.
            RemoveCardCommand = new RelayCommand<HandStrengthCardViewModel>(RemoveCard, card => Cards.Count > 1 && !card.IsEmpty);
        }

        #region UI Commands

        public ICommand AndCommand
        {
            get { return _andCommand; }
            set { _andCommand = value; }
        }

        public ICommand OrCommand
        {
            get { return _orCommand; }
            set { _orCommand = value; }
        }

        public ICommand NotCommand
        {
            get { return _notCommand; }
            set { _notCommand = value; }
        }

        public ICommand UngroupCommand
        {
            get { return _ungroupCommand; }
            set { _ungroupCommand = value; }
        }

        public RelayCommand<HandStrengthCardViewModel> RemoveCardCommand
        {
            get { return _removeCardCommand; }
            set { _removeCardCommand = value; }
        }



        public void GroupSelection(HandStrengthOperators @operator)
        {
            // Empty cards are skipped, so the trailing input slot never gets folded into a group.
            List<HandStrengthCardViewModel> selectedCards = Cards.Where(x => x.IsSelected && !x.IsEmpty).ToList();
            if (selectedCards.Count <= 0) return;

            using (new UndoTransaction(undoRedoManager, "GroupsSelection"))
            {
                var newCard = new HandStrengthCardViewModel(new HandStrengthCard(), undoRedoManager, this);

                foreach (var child in selectedCards)
                {
                    // A one-cell card is flattened into the group by copying its items; a larger
                    // card is nested as a single item, keeping its own grouping.
                    if (child.ContainsSingleCell)
                        child.Items.ForEach(x => newCard.AddItem(x));
                    else
                        newCard.AddItem(child);

                    // Operators go only between children: three selected cards joined by And give
                    // [A, And, B, And, C].
                    if (child != selectedCards.Last())
                        newCard.AddItem(new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator { Operator = @operator }, undoRedoManager, newCard));

                    // Each removal pushes an undo that reinserts the card at its old index.
                    RemoveCard(child);
                }

                // The new group goes to the front of the list, ahead of any unselected cards.
                InsertCard(0, newCard);

                ClearSelection();
                newCard.UnselectAllChildren();
                // Copied items can leave two operators side by side, which are merged into one
                // here.
                MergeAdjacentOperators(newCard);
            }
        }

        public void Ungroup(List<HandStrengthCardViewModel> cards)
        {
            using (new UndoTransaction(undoRedoManager, "Ungroup"))
            {
                // Every cell of every given card becomes its own one-cell top-level card appended
                // at the end; only cells are carried over, so the grouping is lost.
                foreach (var cell in cards.SelectMany(x => x.GetAllCells()))
                {
                    HandStrengthCardViewModel newCard = new HandStrengthCardViewModel(null, undoRedoManager, this);
                    newCard.AddItem(cell);
                    AddCard(newCard);
                }

                // The originals are removed after the new cards exist, each removal recording its
                // index for undo.
                cards.ForEach(RemoveCard);
            }
        }

        private void MergeAdjacentOperators(HandStrengthCardViewModel card)
        {
            // Starting at 1 keeps index - 1 valid for every pair of neighbours checked.
            for (int index = 1; index < card.Items.Count; index++)
            {
                object current = card.Items[index];
                object previous = card.Items[index - 1];

                if (!(current is HandStrengthCardOperatorViewModel) || !(previous is HandStrengthCardOperatorViewModel)) continue;

                var selectedOperator = current.Cast<HandStrengthCardOperatorViewModel>().SelectedOperator;
                var prevOperator = previous.Cast<HandStrengthCardOperatorViewModel>().SelectedOperator;

                // Not after And becomes AndNot and Not after Or becomes OrNot; any other pair
                // collapses to Or. Example: [cell, And, Not, cell] becomes [cell, AndNot, cell].
                HandStrengthOperators op = HandStrengthOperators.Or;
                if (selectedOperator == HandStrengthOperators.Not && prevOperator == HandStrengthOperators.And) op = HandStrengthOperators.AndNot;
                else if (selectedOperator == HandStrengthOperators.Not &&
                         prevOperator == HandStrengthOperators.Or) op = HandStrengthOperators.OrNot;

                // The merged operator is inserted at the second one's position before the pair is
                // removed, so after both removals it sits where the pair was.
                card.InsertItem(index, new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator { Operator = op }, undoRedoManager, card));

                card.RemoveItem(current);
                card.RemoveItem(previous);
                // Stepping back rechecks the merged operator against its next neighbour, so a run
                // of three operators also collapses: [c, And, Not, Or, c] becomes [c, AndNot, Or,
                // c], then [c, Or, c].
                index--;
            }
        }

        public void AddCard(HandStrengthCardViewModel card, bool toPushUndo = true)
        {
            InsertCard(Cards.Count, card, toPushUndo);
        }

        public void InsertCard(int index, HandStrengthCardViewModel card, bool toPushUndo = true)
        {
            // Callers pass false when the insertion must not be recorded; otherwise the inverse
            // RemoveCard is pushed before the card is added.
            if (toPushUndo)
            {
                undoRedoManager.Push(x => x.RemoveCard(card), this, "");
            }

            Cards.Insert(index, card);
        }

        public void RemoveCard(HandStrengthCardViewModel card)
        {
            // The index is taken before removal so the pushed undo reinserts the card at the same
            // position.
            int index = Cards.IndexOf(card);

            undoRedoManager.Push(x => x.InsertCard(index, card), this, "");

            Cards.Remove(card);

            // Selection passes to the card that moved into the removed card's slot, or to the new
            // last card when the removed one was last. Example: removing the selected card at
            // index 2 of 3 leaves two cards, so the card at index 1 is selected.
            if (SelectedCard == card)
            {
                SelectedCard = null;

                if (Cards.Count > index)
                {
                    Cards[index].IsSelected = true;
                    SelectedCard = Cards[index];
                }
                else if (Cards.Count > 0)
                {
                    Cards[Cards.Count - 1].IsSelected = true;
                    SelectedCard = Cards[Cards.Count - 1];
                }
            }

            // Whichever card ends up as SelectedCard also gets its first cell selected, even when
            // the removed card was not the selected one.
            if (SelectedCard != null) SelectedCard.GetAllCells().First().IsSelected = true;
        }

        #endregion


        public void OnSelectionInitiated(SelectionInitiatedArgs args)
        {
            // Ctrl toggles the whole top-level card containing the clicked item in or out of a
            // multi-selection, clearing selections inside every card.
            if (args.IsControlPressed)
            {
                foreach (var child in Cards)
                {
                    child.UnselectAllChildren();
                }

                var root = GetRootCard(args.Source);
                root.IsSelected = !root.IsSelected;

                args.Handled = true;
            }
            else
            {
                // A plain click makes the containing top-level card the only selected one and,
                // when a cell was clicked, also selects that cell.
                ClearSelection();
                SelectedCard = GetRootCard(args.Source);
                SelectedCard.IsSelected = true;

                if (args.Source is HandStrengthCardCellViewModel) args.Source.Cast<HandStrengthCardCellViewModel>().IsSelected = true;

                args.Handled = true;
            }
        }


        public void UpdateEmptyCard()
        {
            // Keeps exactly one empty card, at the end; an automatic append goes through AddCard
            // and so records an undo too. Example: [A, empty, B] gets a new empty card appended,
            // then the middle empty one is removed, giving [A, B, empty].
            var last = Cards.Last();

            if (!last.IsEmpty)
                AddCard(new HandStrengthCardViewModel(new HandStrengthCard { Items = new List<ProtoObject>() { new HandStrengthCardCell() } }, undoRedoManager, this));
            else if (Cards.Count > 1 && Cards.PrevLast().IsEmpty)
                Cards.Remove(last);

            last = Cards.LastOrDefault(x => x.IsEmpty);

            // Removes every other empty card, wherever it sits.
            Cards.Remove(x => x != last && x.IsEmpty);
        }

        public void ClearSelection()
        {
            foreach (var item in Cards)
            {
                item.IsSelected = false;
                item.UnselectAllChildren();
                SelectedCard = null;
            }
        }

        public void UpdateFirstCard()
        {
            // Only the card at index 0 ends with IsFirstItem set.
            foreach (var item in Cards) item.IsFirstItem = false;

            Cards[0].IsFirstItem = true;
        }

        public HandStrengthCardViewModel GetRootCard(object item)
        {
            // Matches a top-level card itself or one whose ContainsChild reports the item; null
            // when no card matches.
            return Cards.FirstOrDefault(x => x == item || x.ContainsChild(item));
        }

        private void UpdateIsDefaultProperty()
        {
            IsDefault = Cards.All(x => x.IsEmpty);
        }

        public IEnumerable<HandStrengthCardViewModel> GetAllCards()
        {
            // Top-level cards followed by all cards nested in them, with repeats removed by Union.
            return Cards.Union(Cards.SelectMany(x => x.GetAllCards()));
        }

        private void UpdateMaxTreeLevel()
        {
            Cards.ForEach(x =>
            {
                // Top-level cards sit at level 1 and each passes levels down to its children
                // before the maximum is taken over every card.
                x.TreeLevel = 1;
                x.UpdateChildTreeLevels();
            });

            MaxCardsTreeLevel = GetAllCards().MaxOrDefault(x => x.TreeLevel);
        }

        private void MarkRootCards()
        {
            // A card counts as root only if it is top-level and not nested in any top-level card;
            // clearing the descendants after setting the flag enforces the second part.
            Cards.ForEach(x =>
            {
                x.IsRootCard = true;
                x.GetAllCards().ForEach(y => y.IsRootCard = false);
            });
        }

        #region Handle events

        /// <summary>
        /// Any add, remove or move in Cards re-derives the root flags, first card, depth and
        /// IsDefault.
        /// </summary>
        private void SelectedCards_OnCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            MarkRootCards();
            UpdateFirstCard();
            UpdateMaxTreeLevel();
            UpdateIsDefaultProperty();
        }

        /// <summary>
        /// The panel hears the requests of its top-level cards, which pass on those of the cards
        /// nested in them.
        /// </summary>
        private void SubscribeCards(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add events carry no OldItems and Remove events no NewItems, so an empty array lets
            // that loop run zero times.
            foreach (HandStrengthCardViewModel card in e.OldItems ?? new HandStrengthCardViewModel[0])
            {
                card.RequireUpdateEmptyCard -= OnCard_RequireUpdateEmptyCard;
                card.RequireUpdateTreeCount -= OnCard_RequireUpdateTreeCount;
            }
            foreach (HandStrengthCardViewModel card in e.NewItems ?? new HandStrengthCardViewModel[0])
            {
                card.RequireUpdateEmptyCard += OnCard_RequireUpdateEmptyCard;
                card.RequireUpdateTreeCount += OnCard_RequireUpdateTreeCount;
            }
        }

        private void OnCard_RequireUpdateEmptyCard(HandStrengthCardViewModel card)
        {
            // Requests from cards that are no longer top-level in Cards are ignored.
            if (!Cards.Contains(card)) return;

            UpdateEmptyCard();
            UpdateIsDefaultProperty();
            MarkRootCards();
        }

        private void OnCard_RequireUpdateTreeCount(HandStrengthCardViewModel card)
        {
            // Both the maximum depth and the root flags are rebuilt from the current tree whenever
            // a card reports a change in its nesting.
            UpdateMaxTreeLevel();
            MarkRootCards();
        }

        private void AddGroupWithAndOperator()
        {
            // Joins the selected cards into a new front card with And between them.
            GroupSelection(HandStrengthOperators.And);
        }

        private void AddGroupWithOrOperator()
        {
            GroupSelection(HandStrengthOperators.Or);
        }

        #endregion
    }
}
