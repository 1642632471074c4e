using System;

namespace ZenreVex.Common
{
    public static class GCHelper
    {
        /// <summary>
        /// A full blocking collection, with the managed memory before and after it logged, once a
        /// window that held much data has closed.
        /// </summary>
        public static void CollectAndLog()
        {
            long before = GC.GetTotalMemory(false);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            long after = GC.GetTotalMemory(true);
            LogSessions.Main?.LogMessage("GC: {0} MB before, {1} MB after", before >> 20, after >> 20);
        }
    }
}
