using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// A search box over a fixed list: the typed text runs through a SearchController with the
    /// word-by-word hit policy, and the hits are listed best rank first. OK gives back the selected
    /// item.
    /// </summary>
    public class SearchInListDialogViewModel<T> : ObservableObject, IDialogViewModel<T>, ISearchableItemsProvider, ISearchBoxObserver
        where T : class, ISearchableItem {
        readonly List<T> items;
        readonly bool showItemsBeforeSearch;
        readonly SearchController searchController;

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        /// <summary>
        /// showItemsBeforeSearch lists every item while the search text is blank; otherwise the
        /// list stays empty until something is typed.
        /// </summary>
        public SearchInListDialogViewModel(string watermark, IEnumerable<T> itemsToSearch, bool showItemsBeforeSearch) {
            items = itemsToSearch.ToList();
            this.showItemsBeforeSearch = showItemsBeforeSearch;

            // No result cap: the controller caps in list order, before ranking, so a cap could drop
            // better hits that come later in the list.
            searchController = new SearchController(this, new SearchHitPolicyWordByWord(), null, int.MaxValue);
            searchController.SearchResultsUpdated += OnSearchResultsUpdated;

            SearchBox = new SearchBoxViewModel(this) {
                Watermark = watermark
            };

            foundItems = ItemsBeforeSearch();
            selectedItem = foundItems.FirstOrDefault();

            OkCommand = new RelayCommand(() => DialogSuccess?.Invoke(), () => SelectedItem != null);
            CancelCommand = new RelayCommand(() => DialogCanceled?.Invoke());
        }

        public SearchBoxViewModel SearchBox { get; }

        List<T> foundItems;
        public List<T> FoundItems {
            get { return foundItems; }
            private set {
                foundItems = value;
                RaisePropertyChanged(nameof(FoundItems));
            }
        }

        T selectedItem;
        public T SelectedItem {
            get { return selectedItem; }
            set {
                selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public T DialogResult => SelectedItem;

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public IEnumerable<ISearchableItem> GetSearchableItems() {
            return items;
        }

        public void OnSearchStarted() {
            searchController.OnSearchStarted();
        }

        public void OnSearchCompleted() {
            searchController.OnSearchCompleted();

            ShowFoundItems(ItemsBeforeSearch());
        }

        public void OnSearchedTextChanged(string searchedText) {
            searchController.OnSearchedTextChanged(searchedText);
        }

        /// <summary>
        /// The controller reports hits in list order; they are shown by rank (lower first), keeping
        /// list order within a rank, and the best hit is selected so OK takes it.
        /// </summary>
        void OnSearchResultsUpdated(List<ISearchableItem> results) {
            // A search still pending when the text was cleared reports after the clearing; the
            // blank box keeps its own list.
            if(!SearchBox.IsSearching)
                return;

            ShowFoundItems(results.Cast<T>().OrderBy(x => x.SearchPriority).ToList());
        }

        void ShowFoundItems(List<T> found) {
            FoundItems = found;
            SelectedItem = found.FirstOrDefault();
        }

        List<T> ItemsBeforeSearch() {
            return showItemsBeforeSearch ? items.ToList() : new List<T>();
        }
    }
}
