namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// An item a search matches against its SearchableText; the search writes back whether it hit
    /// and its rank.
    /// </summary>
    public interface ISearchableItem {
        string SearchableText { get; }

        bool HitsSearchCriteria { get; set; }

        int SearchPriority { get; set; }
    }
}
