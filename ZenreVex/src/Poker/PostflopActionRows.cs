namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's first actions on a postflop street, up to three: X check, B bet, F fold, C call,
    /// R raise. Member names are the action stamps themselves, which ActionRowsHelper relies on.
    /// Hand records keep the value in six bits; None is zero.
    /// </summary>
    public enum PostflopActionRows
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
        X,
        XF,
        XC,
        XR,
        XCF,
        XCC,
        XCR,
        XRF,
        XRC,
        XRR,
        B,
        BF,
        BC,
        BR,
        BCF,
        BCC,
        BCR,
        BRF,
        BRC,
        BRR
    }
}
