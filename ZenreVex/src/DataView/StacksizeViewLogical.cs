/*
 * Shows a player's stack in big blinds as a stat cell and keeps it current. The constructor
 * renders once through Update, then subscribes to stack-size changes for the player. Each change
 * rebuilds the data from the new hand record, re-renders, and sets RequiresUpdate only when the
 * displayed text differs from before.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using Common;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class StacksizeViewLogical : SystemStatViewLogical
    {
        private readonly SystemStatCellContent statCellContent;
        private readonly StatisticsViewContext context;

        public StacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            this.statCellContent = statCellContent;
            this.context = context;
            Update(statCellContent, data, context);
            // Without a stack-size aggregator in the context, the cell is rendered once and never
            // refreshed.
            context.StacksizeEventAggregator?.Subscribe(data.Player, PlayerStacksizeDataChangedEventAggregatorOnDataChanged);
        }
        
        private void PlayerStacksizeDataChangedEventAggregatorOnDataChanged(PlayerInHand playerInHand)
        {
            // Replaces the whole data object, so only PlayerInHand is set on the new data the cell
            // renders from.
            this.Data = new StatisticsViewData { PlayerInHand = playerInHand };
            
            var prevValue = this.StatValueString;
            
            this.Update(this.statCellContent, this.Data, this.context);
            
            this.RequiresUpdate = prevValue != this.StatValueString;
        }
        
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
        {
            // Negative stacks are clamped to 0; outside a hand (popups) there is none.
            return data.PlayerInHand == null ? null : Math.Max(0, data.PlayerInHand.StacksizeInBBDynamic);
        }

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
        {
            var value = this.GetValue(data, context);
            if (!value.HasValue)
                return "--";
            value = Math.Max(0, value.Value);
            // Values above 10 get zero decimal places passed to Rounded, and values up to 10 get
            // one. Invariant culture keeps a dot as the decimal separator.
            var hasDecimals = value > 10;

            return value.Value.Rounded(hasDecimals ? 0 : 1).ToString(CultureInfo.InvariantCulture);
        }

        public override string StatName => "Stack size in big blinds";
    }
    
}
