using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// The hands last played on a poker table, for the HUD menu.
    /// </summary>
    public interface IHandsOnTableProvider
    {
        /// <summary>
        /// Newest first; empty when none is known.
        /// </summary>
        List<Hand> GetLastHandsOnTable(IntPtr tableHwnd);
    }
}
