/*
 * Wraps a FilterGroup in a FilterGroupProxy that carries the group, its short id, and the
 * check-proxy reference FilterCheckProxyProvider gives for the group's filter id.
 */
using System;
using Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class FilterGroupProxyConverter : IConverter<FilterGroup, FilterGroupProxy>
    {
        public FilterGroupProxy Convert(FilterGroup filterGroup)
        {
            if(filterGroup == null)
                throw new ArgumentNullException(nameof(filterGroup));

            return new FilterGroupProxy
            {
                FilterGroup = filterGroup,
                ShortId = filterGroup.ShortId,
                FilterCheckProxy = Workflow.Get<FilterCheckProxyProvider>().GetProxyReference(filterGroup.FilterId),
            };
        }
    }
}
