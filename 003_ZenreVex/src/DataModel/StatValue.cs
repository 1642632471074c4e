namespace ZenreVex.DataModel
{
    /// <summary>
    /// A stat as cases out of opportunities. Value is the hit percentage, or null when there were
    /// no opportunities.
    /// </summary>
    public class StatValue
    {
        public readonly int Cases;
        public readonly int Opps;

        public StatValue(int cases, int opps)
        {
            Cases = cases;
            Opps = opps;
        }

        public double? Value
        {
            get { return Opps > 0 ? (double)Cases / Opps * 100 : (double?)null; }
        }
    }
}
