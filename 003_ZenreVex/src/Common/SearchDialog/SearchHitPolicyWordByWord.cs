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
            // Whole-text matches rank first: 0 for a prefix, 1 for anywhere else.
            if(text.Contains(searchedText)) {
                if(text.StartsWith(searchedText))
                    return 0;
                return 1;
            }

            // The split words are cached for repeated calls with the same text, since one search
            // scores every item with one string.
            if(prevSearchedText != searchedText) {
                prevSearchedText = searchedText;
                splittedSearchedText = searchedText.Split(' ').NotEqual("").ToArray();
            }

            // A single word would already have matched above, so word-by-word ranking (2) needs at
            // least two words.
            if(splittedSearchedText.Length > 1) {
                if(splittedSearchedText.All(x => text.Contains(x)))
                    return 2;
            }

            return int.MaxValue;
        }
    }
}
