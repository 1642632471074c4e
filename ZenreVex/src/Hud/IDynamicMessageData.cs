using System;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A message a helper program sent from a table: hand start, action or deal.
    /// </summary>
    public interface IDynamicMessageData
    {
        DynamicMessageTypes Type { get; set; }

        long GameNumber { get; set; }

        /// <summary>
        /// Zero when the table is not known yet.
        /// </summary>
        IntPtr TableHwnd { get; set; }

        string OriginalMessage { get; set; }
    }
}
