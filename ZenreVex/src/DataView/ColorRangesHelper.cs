/*
 * Maps a nullable statistic value to a color string: the first range in list order that contains
 * the value supplies the color, and a null value or no matching range yields null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class ColorRangesHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetColor(List<ColorRange> colorRanges, double? statValue)
        {
            if (!statValue.HasValue)
            {
                return null;
            }

            return colorRanges.FirstOrDefault(x => x.Range.Contains(statValue.Value))?.Color;
        }
    }
}
