/*
 * Logical wrapper that keeps a hands-counter cell's content, nickname-room and statistics context
 * and, on request, builds the matching manual view.
 */
using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class HandsCounterViewLogical : FrameworkElementLogical
    {
        private readonly HandsCounterCellContent cellContent;
        private readonly NicknameRoom nickRoom;
        private readonly StatisticsViewContext stContext;

        public HandsCounterViewLogical(HandsCounterCellContent cellContent, NicknameRoom nickRoom, StatisticsViewContext stContext)
        {
            this.cellContent = cellContent;
            this.nickRoom = nickRoom;
            this.stContext = stContext;
        }

        public override FrameworkElement GetRootView()
        {
            // Each call builds a new view with a minimum width of 15, then passes it through the
            // base class's SetProperties.
            var v = new HandsCounterManualView(cellContent, nickRoom, stContext) { MinWidth = 15 };
            return SetProperties(v);
        }
    }
}
