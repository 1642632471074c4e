using System;

namespace ZenreVex.Database
{
    /// <summary>
    /// Kinds of tracker database: this program's own (H2N3), Holdem Manager 1 and 2, and
    /// PokerTracker 4. Flags, so a dialog can accept several kinds at once.
    /// </summary>
    [Flags]
    public enum DatabaseTypes
    {
        H2N3 = 1 << 0,
        HM1 = 1 << 1,
        HM2 = 1 << 2,
        PT4 = 1 << 3
    }
}
