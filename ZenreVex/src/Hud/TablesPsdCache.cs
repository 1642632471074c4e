using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Players' statistics gathered at one table only, shown in table statistics mode; kept per
    /// table window and nickname while the table is open.
    /// </summary>
    public class TablesPsdCache
    {
        private readonly Dictionary<TablePsdCacheId, Dictionary<string, PlayerStatisticsData>> tables =
            new Dictionary<TablePsdCacheId, Dictionary<string, PlayerStatisticsData>>();

        /// <summary>
        /// Null when nothing is kept for the player at that table.
        /// </summary>
        public PlayerStatisticsData FindPsd(TablePsdCacheId id, string nickname)
        {
            lock (tables)
                return tables.GetValue(id)?.GetValue(nickname);
        }

        /// <summary>
        /// Forgets the players who left a table. At a zoom table everybody leaves after each hand,
        /// so its players are kept.
        /// </summary>
        public void CheckLeavedPlayers(IntPtr tableHwnd, List<string> nicknames)
        {
            RemoveLeavedPlayers(tableHwnd, nicknames, keepZoomPlayers: true);
        }

        /// <summary>
        /// Forgets the players who left a table, zoom tables included: at anonymous tables a
        /// nickname does not keep standing for the same person.
        /// </summary>
        public void RemoveLeavedPlayers(IntPtr tableHwnd, List<string> nicknames)
        {
            RemoveLeavedPlayers(tableHwnd, nicknames, keepZoomPlayers: false);
        }

        public void HandleTableClosed(IntPtr tableHwnd)
        {
            lock (tables)
                tables.Keys.Where(x => x.TableHwnd == tableHwnd).ToList().ForEach(x => tables.Remove(x));
        }

        private void RemoveLeavedPlayers(IntPtr tableHwnd, List<string> nicknames, bool keepZoomPlayers)
        {
            lock (tables)
            {
                foreach (var table in tables.Where(x => x.Key.TableHwnd == tableHwnd && !(keepZoomPlayers && x.Key.IsZoom)))
                {
                    table.Value.Keys.Where(x => !nicknames.Contains(x)).ToList().ForEach(x => table.Value.Remove(x));
                }
            }
        }
    }
}
