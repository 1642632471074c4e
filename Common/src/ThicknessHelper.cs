/*
 * Builds a border thickness of one or zero per side, so Create(true, false, true, false) gives
 * left 1, top 0, right 1, bottom 0.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Common
{
    public class ThicknessHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Thickness Create(bool left, bool top, bool right, bool bottom)
        {
            return new Thickness(left ? 1 : 0, top ? 1 : 0, right ? 1 : 0, bottom ? 1 : 0);
        }
    }
}
