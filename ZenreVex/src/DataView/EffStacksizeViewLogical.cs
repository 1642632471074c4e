/*
 * A stack-size cell that shows the player's effective stack in big blinds. It keeps the base
 * cell's text formatting, colour ranges and change subscription, and overrides only the value and
 * the tooltip name.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class EffStacksizeViewLogical : StacksizeViewLogical
    {
        public EffStacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) : base(statCellContent, data, context)
        {
        }

        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            return data.PlayerInHand?.EffStacksizeInBBDynamic;
        }

        public override string StatName => "Effective stack size in big blinds";
    }
    
}
