/*
 * Event data telling whether table stats mode was switched on.
 */
using System;

namespace ZenreVex.DataView
{
    public class TableStatsModeChangedEventArgs : EventArgs
    {
        public bool IsTableStatsModeActivated;
    }
}
