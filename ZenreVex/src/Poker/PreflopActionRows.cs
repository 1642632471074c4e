namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's first preflop actions, up to three: F fold, C call, R raise, X check. Member
    /// names are the action stamps themselves, which ActionRowsHelper relies on. Hand records keep
    /// the value in five bits; None is zero.
    /// </summary>
    public enum PreflopActionRows
    {
        None,
        F,
        C,
        CF,
        CC,
        CR,
        CCF,
        CCC,
        CCR,
        CRF,
        CRC,
        CRR,
        R,
        RF,
        RC,
        RR,
        RCF,
        RCC,
        RCR,
        RRF,
        RRC,
        RRR,
        X
    }
}
