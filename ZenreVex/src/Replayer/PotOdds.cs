namespace ZenreVex.Replayer
{
    /// <summary>
    /// What the player to act must call against the pot, e.g. 2 to call into a pot of 6 (bets
    /// included) needs 2 / (6 + 2) = 25% equity.
    /// </summary>
    public class PotOdds
    {
        public string Nickname;
        public double AmountToCall;
        public double Pot;

        /// <summary>
        /// The share of the final pot the call pays, in percent.
        /// </summary>
        public double RequiredEquity => AmountToCall / (Pot + AmountToCall) * 100;

        public override string ToString() => $"{Nickname}: {AmountToCall} / {Pot + AmountToCall} = {RequiredEquity:0.#}%";
    }
}
