using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// A filter group as an editable, searchable entity.
    /// </summary>
    public class FilterGroupViewModel : MultiEntityViewModel<FilterGroup>
    {
        public FilterGroupViewModel(FilterGroup model) : base(model)
        {
        }
    }
}
