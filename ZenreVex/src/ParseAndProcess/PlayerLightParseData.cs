namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player of a lightly parsed hand with the preflop facts the base statistics count.
    /// </summary>
    public class PlayerLightParseData
    {
        public string Nickname;

        /// <summary>
        /// Put chips in voluntarily preflop: called, bet or raised.
        /// </summary>
        public bool DidVpip;

        /// <summary>
        /// Raised preflop.
        /// </summary>
        public bool DidPfr;

        /// <summary>
        /// Acted preflop, so had the chance to put chips in voluntarily (a big blind in a walk had not).
        /// </summary>
        public bool HadVpipOpp;

        /// <summary>
        /// First preflop action was a call while nobody had raised.
        /// </summary>
        public bool DidLimp;

        /// <summary>
        /// Acted preflop first while nobody had raised.
        /// </summary>
        public bool HadLimpOpp;
    }
}
