/*
 * Edits an ExpressionStat: the base view model carries the shared entity fields, and the formula
 * lives in a separate StatisticalExpressionViewModel that SetModel rebuilds from the model's
 * expression.
 */
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits one ExpressionStat: its name, description and formula.
    /// </summary>
    public class ExpressionStatViewModel : MultiEntityViewModel<ExpressionStat>
    {
        private StatisticalExpressionViewModel expression;

        public ExpressionStatViewModel(ExpressionStat model) : base(model)
        {
        }

        public StatisticalExpressionViewModel Expression
        {
            get { return expression; }
            set
            {
                expression = value;
                RaisePropertyChanged(nameof(Expression));
            }
        }

        public override void SetModel(ExpressionStat model)
        {
            base.SetModel(model);
            Expression = new StatisticalExpressionViewModel(model.Expression);
        }

        public override ExpressionStat GetModel(ExpressionStat model)
        {
            base.GetModel(model);
            // Expression must already be set, as SetModel does, or this line fails; the rebuilt
            // expression replaces the model's own.
            model.Expression = Expression.GetModel();
            return model;
        }
    }
}
