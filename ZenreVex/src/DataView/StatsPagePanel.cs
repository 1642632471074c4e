using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The panel of one stat page: each item is placed by its margin from the top-left corner and
    /// the page is as large as its items need.
    /// </summary>
    public class StatsPagePanel : SimpleGrid
    {
    }
}
