/*
 * Event payload pairing a moved HUD menu with its positional offset.
 */
using System.Windows;
using ZenreVex.Hud;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    public class HudMenuMovedEventArgs
    {
        public HudMenuLogical HudMenuLogical;
        public Point Delta;
    }
}
