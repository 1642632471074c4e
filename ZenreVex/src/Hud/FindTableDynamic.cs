using System;
using Common;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Finds a hand's table by the window its game was seen at while it was played, or else by
    /// the window titles.
    /// </summary>
    public class FindTableDynamic : IFindTable
    {
        private readonly FindTableHelper findTableHelper = new FindTableHelper();

        public IntPtr FindTable(Hand hand)
        {
            var tableHwnd = Workflow.Get<TableByGamenumberProvider>()?.GetTableHwnd(hand.GameNumber) ?? IntPtr.Zero;
            return tableHwnd != IntPtr.Zero ? tableHwnd : findTableHelper.FindTable(hand);
        }
    }
}
