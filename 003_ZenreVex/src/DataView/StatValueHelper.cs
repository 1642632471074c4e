using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public static class StatValueHelper
    {
        public static StatValue GetStatValue(int cases, int opps)
        {
            return new StatValue(cases, opps);
        }
    }
}
