using System.Linq;
using Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    /// <summary>
    /// Searches the entities of the Repository&lt;T&gt; registered in Workflow by name, in the
    /// search dialog. Entities hidden in the editor are not offered.
    /// </summary>
    public class SearchMultiEntityService<T> : ISearchEntityService<T> where T : MultiEntity
    {
        public T SearchEntity(string watermark)
        {
            var items = Workflow.GetOrThrow<Repository<T>>().ListObjects
                .Where(x => !x.IsHiddenInEditor)
                .Select(x => new MultiEntityViewModel<T>(x));

            return SearchDialogService<MultiEntityViewModel<T>>.ShowSearchDialog(watermark, items)?.Model;
        }
    }
}
