/*
 * Event payload carrying a stat page item moved inside the HUD, together with its positional
 * offset.
 */
using System.Windows;
using ZenreVex.Hud;
using Microsoft.Practices.Prism.Events;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    public class StatPageItemMovedInHudEventArgs
    {
        public StatPageItemViewLogical StatPageItemViewLogical;
        public Point Delta;
    }
}
