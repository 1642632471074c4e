using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// Supplies every item a search runs over.
    /// </summary>
    public interface ISearchableItemsProvider {
        IEnumerable<ISearchableItem> GetSearchableItems();
    }
}
