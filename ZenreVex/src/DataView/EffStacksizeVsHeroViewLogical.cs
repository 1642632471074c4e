/*
 * Shows a player's effective stack against hero, in big blinds, in a grid cell, reusing the base
 * class's rounding, clamping and live stack-change updates.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class EffStacksizeVsHeroViewLogical : StacksizeViewLogical
    {
        public EffStacksizeVsHeroViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) : base(statCellContent, data, context)
        {
        }

        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            // Unlike the base, no clamp here, so a negative value can reach color ranges; the
            // displayed text is still clamped to 0 by the base formatting.
            return data.PlayerInHand?.EffStacksizeVsHeroInBBDynamic;
        }

        /// <summary>
        /// Hero's own row and a missing value both show "--", as an effective stack against oneself
        /// has no meaning.
        /// </summary>
        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            if (data.PlayerInHand?.EffStacksizeVsHeroInBBDynamic == null || data.PlayerInHand.IsHero)
                return "--";
            
            // The base calls the overridden GetValue, so it formats this vs-hero value, e.g. 7.46
            // gives "7.5".
            return base.GetStatValueString(data, context);
        }

        public override string StatName => "Effective stack size vs. Hero's stack in big blinds";
    }
    
}
