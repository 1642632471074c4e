/*
 * Ranks an item's text against lowercased searched text: 0 if the text starts with it, 1 if it
 * contains it elsewhere, 2 if every space-separated word appears somewhere ("red car" in "car is
 * red"), and int.MaxValue for a miss or blank text.
 */
using Common;
using System.Linq;

namespace ZenreVex.Common.SearchDialog {

    public class SearchHitPolicyWordByWord : ISearchHitPolicy {
        string prevSearchedText;
        string[] splittedSearchedText;

        public int GetHitSearchedTextPriority(string text, string searchedText) {
            if(string.IsNullOrWhiteSpace(text))
                return int.MaxValue;

            text = text.ToLower();
            if(text.Contains(searchedText)) {
                if(text.StartsWith(searchedText))
                    return 0;
                return 1;
            }

            // Split words are cached per searched text, since one search pass calls this with the
            // same searched text for every item.
            if(prevSearchedText != searchedText) {
                prevSearchedText = searchedText;
                splittedSearchedText = searchedText.Split(' ').NotEqual("").ToArray();
            }

            // Word-by-word ranking (2) needs at least one non-empty word; a single word with
            // surrounding spaces would not have matched above.
            if(splittedSearchedText.Length > 0) {
                if(splittedSearchedText.All(x => text.Contains(x)))
                    return 2;
            }

            return int.MaxValue;
        }
    }
}
