namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// Told when a search box starts searching (text becomes non-blank), when its text changes
    /// while searching, and when the search ends (text becomes blank).
    /// </summary>
    public interface ISearchBoxObserver {
        void OnSearchStarted();

        void OnSearchCompleted();

        void OnSearchedTextChanged(string searchedText);
    }
}
