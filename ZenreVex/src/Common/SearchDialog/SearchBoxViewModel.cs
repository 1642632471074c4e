/*
 * Holds the search box's watermark, text and searching flag for binding, and turns text edits into
 * start, text-change and completion calls on an ISearchBoxObserver. The SearchedText setter drives
 * all of it: blank-to-text starts a search, text-to-blank completes it, and changes in between
 * reach the observer and SearchTextChanged only while IsSearching is true.
 */
using Common;
using System;

namespace ZenreVex.Common.SearchDialog {

    public class SearchBoxViewModel : ObservableObject {
        readonly ISearchBoxObserver searchBoxObserver;

        public event Action<string> SearchTextChanged;

        public SearchBoxViewModel(ISearchBoxObserver searchBoxObserver) {
            this.searchBoxObserver = searchBoxObserver;
        }

        string watermark;
        public string Watermark {
            get { return watermark; }
            set {
                watermark = value;
                RaisePropertyChanged(nameof(Watermark));
            }
        }

        bool isSearching;
        public bool IsSearching {
            get { return isSearching; }
            set {
                isSearching = value;
                RaisePropertyChanged(nameof(IsSearching));
            }
        }

        string searchedText;
        public string SearchedText {
            get { return searchedText; }
            set {
                // StartSearch runs before the change is forwarded, so the first typed text ("" to
                // "a") already sees IsSearching true and is passed on; clearing ("a" to "")
                // completes first, so the blank text is not forwarded.
                if(string.IsNullOrWhiteSpace(searchedText) && !string.IsNullOrWhiteSpace(value)) StartSearch();
                else if(!string.IsNullOrWhiteSpace(searchedText) && string.IsNullOrWhiteSpace(value)) CompleteSearch();

                if(searchedText != value)
                    UpdateSearchTextChange(value);

                searchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        void StartSearch() {
            searchBoxObserver.OnSearchStarted();

            IsSearching = true;
        }


        void CompleteSearch() {
            searchBoxObserver.OnSearchCompleted();

            IsSearching = false;
        }

        void UpdateSearchTextChange(string updatedSearchedText) {
            if(!IsSearching)
                return;

            searchBoxObserver.OnSearchedTextChanged(updatedSearchedText);
            SearchTextChanged?.Invoke(updatedSearchedText);
        }
    }
}
