/*
 * Title-cases the string, removes spaces and apostrophes, and uses the result as the key for
 * PropertiesHelper<HandPlot>.
 */
using Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public static class HandPlotViewLocalizerExtensions
    {
        public static string HandPlotViewLoc(this string str)
        {
            return PropertiesHelper<HandPlot>.GetValue(str.ToTitleCase().RemoveSpaces().Replace("'", ""));
        }
    }
}
