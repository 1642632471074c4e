namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// Ranks how well a text matches the searched text: lower ranks first, int.MaxValue is no hit.
    /// </summary>
    public interface ISearchHitPolicy {
        int GetHitSearchedTextPriority(string text, string searchedText);
    }
}
