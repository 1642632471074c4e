/*
 * Initialize registers shared dialog, search and editor services with Workflow, keyed by
 * interface. The ExpressionStat and Badge editors share one generic editor service, each given a
 * factory that wraps an entity in its view model. Filter gets its own editor and search service.
 * None of these are registered until Initialize runs.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Models.Editor;

namespace ZenreVex.Common
{
    public class CommonModule
    {
        #region interface implementation
        public void Initialize()
        {
            Workflow.RegisterInstance<IMultiEntityDialogService>(new MultiEntityDialogService());

            Workflow.RegisterInstance<IMultiEntityEditorService<ExpressionStat>>(new MultiEntityEditorService<ExpressionStat, ExpressionStatViewModel>(x => 
                new ExpressionStatViewModel(x)));
            Workflow.RegisterInstance<ISearchEntityService<Filter>>(new SearchMultiEntityService<Filter>());
            Workflow.RegisterInstance<IMultiEntityEditorService<Filter>>(new FilterEditorSevice());
            Workflow.RegisterInstance<IMultiEntityEditorService<Badge>>(new MultiEntityEditorService<Badge, BadgeViewModel>(x => 
                new BadgeViewModel(x)));
        }

        #endregion interface implementation
    }
}
