using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog {

    /// <summary>
    /// A folder of searchable items and sub-folders; the search marks it when anything inside it
    /// hits.
    /// </summary>
    public interface ISearchableFolder {
        bool HasSearchHitedItems { get; set; }

        IEnumerable<ISearchableFolder> GetChildSearhableFolders();

        IEnumerable<ISearchableItem> GetChildSearchableItems();
    }
}
