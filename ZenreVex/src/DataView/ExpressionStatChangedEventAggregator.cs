/*
 * Translates PsdChanged events into per-stat data-change notifications: each instance subscribes
 * on construction, and every event raises OnDataChanged once for each expression stat whose
 * expression uses any of the changed filter ids.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class ExpressionStatChangedEventAggregator : PlayerDataEventAggregator
    {
        #region Fields

        /// <summary>
        /// Resolved once in the static constructor and shared by every instance.
        /// </summary>
        private static readonly Repository<ExpressionStat> expressionStatRepo;

        #endregion

        private void OnPsdChanged(PsdChangedEventArgs e)
        {
            expressionStatRepo.ListObjects
                .Where(x => x.Expression.FiltersIds.Any(y => e.ChangedFiltersIds.Contains(y)))
                .ForEach(x => OnDataChanged(e.Player, x.Id, e.GameType));
        }

        #region Constructors

        static ExpressionStatChangedEventAggregator()
        {
            expressionStatRepo = Workflow.Get<Repository<ExpressionStat>>();
        }

        public ExpressionStatChangedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(OnPsdChanged);
        }

        #endregion
    }
}
