namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's counts of voluntary and raised entries; Vpip and Pfr are in percent of the hands
    /// where the player had the chance.
    /// </summary>
    public class BaseStats
    {
        public int VpipOpportunities;
        public int VpipCount;
        public int PfrCount;
        public int LimpOpportunities;
        public int LimpCount;

        public double Vpip => VpipOpportunities == 0 ? 0 : 100.0 * VpipCount / VpipOpportunities;

        public double Pfr => VpipOpportunities == 0 ? 0 : 100.0 * PfrCount / VpipOpportunities;

        public double Limp => LimpOpportunities == 0 ? 0 : 100.0 * LimpCount / LimpOpportunities;
    }
}
