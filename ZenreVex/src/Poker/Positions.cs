using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Seat flags, one bit each, so sets of seats combine with |. The bits run from BB (bit 0) up
    /// to UTG (bit 9), the reverse of preflop acting order, with Straddle on top at bit 10. Code
    /// compares flags with &lt; and &gt; and stores a seat as its bit index, so the values must not
    /// change.
    /// </summary>
    [Flags]
    public enum Positions
    {
        None = 0,
        BB = 1,
        SB = 2,
        BTN = 4,
        CO = 8,
        MP2 = 16,
        MP1 = 32,
        MP = 64,
        UTG2 = 128,
        UTG1 = 256,
        UTG = 512,
        Straddle = 1024
    }
}
