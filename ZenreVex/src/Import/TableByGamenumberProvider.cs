using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Hud;

namespace ZenreVex.Import
{
    /// <summary>
    /// The table window each game was seen at while it was played, so an imported hand finds its
    /// table even when its history names the table differently from the window's title.
    /// </summary>
    public class TableByGamenumberProvider
    {
        private readonly Dictionary<long, IntPtr> tables = new Dictionary<long, IntPtr>();

        public TableByGamenumberProvider()
        {
            Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>().Subscribe(OnDynamicNewHandReceived);
        }

        /// <summary>
        /// IntPtr.Zero when the game was not seen at a table.
        /// </summary>
        public IntPtr GetTableHwnd(long gameNumber)
        {
            lock (tables)
                return tables.TryGetValue(gameNumber, out var tableHwnd) ? tableHwnd : IntPtr.Zero;
        }

        private void OnDynamicNewHandReceived(DynamicHandData data)
        {
            lock (tables)
                tables[data.GameNumber] = data.TableHwnd;
        }
    }
}
