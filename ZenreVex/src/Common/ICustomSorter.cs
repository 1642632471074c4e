using System.Collections;
using System.ComponentModel;

namespace ZenreVex.Common
{
    /// <summary>
    /// A column's own comparer; the grid sets SortDirection before handing it to the view as its
    /// CustomSort.
    /// </summary>
    public interface ICustomSorter : IComparer
    {
        ListSortDirection SortDirection { get; set; }
    }
}
