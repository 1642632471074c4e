/*
 * Runs a debounced search over a provider's items, scoring each with an ISearchHitPolicy and
 * setting its hit flag and priority. Each text change starts its own 500 ms timer; if no newer
 * text has arrived when it fires, hits are collected up to MaxResultsCount, folder flags are
 * recomputed from the global folder down, and the hit list goes to SearchResultsUpdated
 * subscribers. Start and completion notifications do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace ZenreVex.Common.SearchDialog {

    public class SearchController : ISearchBoxObserver {
        int maxResultsCount;
        readonly ISearchableItemsProvider searchableProvider;
        readonly ISearchHitPolicy hitPolicy;
        readonly ISearchableFolder globalSearchableFolder;
        Action<List<ISearchableItem>> searchResultsUpdated;

        string prevSearchedText;

        /// <summary>
        /// globalSearchableFolder is the top of the folder tree whose flags follow the results; it
        /// may be null when the items are not kept in folders.
        /// </summary>
        public SearchController(ISearchableItemsProvider searchableProvider, ISearchHitPolicy hitPolicy,
            ISearchableFolder globalSearchableFolder, int maxResultsCount) {
            this.searchableProvider = searchableProvider;
            this.hitPolicy = hitPolicy;
            this.globalSearchableFolder = globalSearchableFolder;
            this.maxResultsCount = maxResultsCount;
        }

        public int MaxResultsCount {
            get { return maxResultsCount; }
            set { maxResultsCount = value; }
        }

        public event Action<List<ISearchableItem>> SearchResultsUpdated {
            add { searchResultsUpdated += value; }
            remove { searchResultsUpdated -= value; }
        }

        public void OnSearchStarted() {

        }

        public void OnSearchCompleted() {

        }

        public void OnSearchedTextChanged(string searchedText) {
            DispatcherTimer timer = new DispatcherTimer() {
                Interval = TimeSpan.FromMilliseconds(500)
            };

            // The hit policy lowercases only the item text, so the searched text is lowercased
            // here for case-insensitive matching; storing it in prevSearchedText marks it as the
            // newest request.
            searchedText = searchedText.ToLower();
            prevSearchedText = searchedText;

            timer.Start();
            timer.Tick += (s, e) => {
                // Disabling the timer on its first tick makes it fire once. If "ab" then "abc"
                // arrive within 500 ms, the "ab" tick sees prevSearchedText "abc" and returns, so
                // only the last text is searched.
                timer.IsEnabled = false;

                if(searchedText != prevSearchedText)
                    return;

                int count = 0;

                List<ISearchableItem> results = new List<ISearchableItem>();
                foreach (ISearchableItem searchableItem in searchableProvider.GetSearchableItems()) {

                    // Misses do not count toward the cap; once MaxResultsCount hits are found,
                    // remaining items are not scored but reset to no hit with priority
                    // int.MaxValue, clearing flags left by an earlier search.
                    if(count < MaxResultsCount) {
                        int hitSearchedTextPriority = hitPolicy.GetHitSearchedTextPriority(searchableItem.SearchableText, searchedText);
                        searchableItem.HitsSearchCriteria = hitSearchedTextPriority != int.MaxValue;
                        searchableItem.SearchPriority = hitSearchedTextPriority;

                        if(!searchableItem.HitsSearchCriteria)
                            continue;

                        count++;
                        results.Add(searchableItem);
                        continue;
                    }

                    searchableItem.HitsSearchCriteria = false;
                    searchableItem.SearchPriority = int.MaxValue;
                }

                if(globalSearchableFolder != null) {
                    UpdateFolderHitSearchCriteria(globalSearchableFolder);
                }
                searchResultsUpdated?.Invoke(results);
            };
        }

        bool UpdateFolderHitSearchCriteria(ISearchableFolder targetSearchableFolder) {
            bool hitsSearchCriteria = false;

            // Every child folder is recursed into even after a hit, so each folder in the tree is
            // updated; a folder is flagged if any descendant folder or its own items hit.
            foreach (var childSearchableFolder in targetSearchableFolder.GetChildSearhableFolders()) {
                if(!UpdateFolderHitSearchCriteria(childSearchableFolder))
                    continue;

                hitsSearchCriteria = true;
            }

            targetSearchableFolder.HasSearchHitedItems = hitsSearchCriteria || targetSearchableFolder.GetChildSearchableItems().Any(x => x.HitsSearchCriteria);

            return targetSearchableFolder.HasSearchHitedItems;
        }
    }
}
