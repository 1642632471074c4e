using System;
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Entities;

namespace ZenreVex.Hud
{
    /// <summary>
    /// HUDs are laid out for a table of the reference size and scaled to the table they are shown
    /// over, never below ConfigHudGeneral.MinHudScaleRatio, unless scaling is turned off.
    /// </summary>
    public static class HudScaleHelper
    {
        /// <summary>
        /// The client area of a PokerStars table at its default size, which the HUD's panels are
        /// sized for.
        /// </summary>
        public const double ReferenceTableWidth = 792;
        public const double ReferenceTableHeight = 546;

        /// <summary>
        /// The HUD area for a table's client area: the client area the panels are placed in before
        /// scaling, with the configured gaps around it, centred on the table. For example, a table
        /// of 1584x1092 is laid out at 792x546 and scaled by 2.
        /// </summary>
        public static HudTableArea GetHudTableArea(Rect tableClientArea)
        {
            var config = ConfigHudGeneral.I;
            var scaleX = config.EnableHudScaling ? Math.Max(config.MinHudScaleRatio, tableClientArea.Width / ReferenceTableWidth) : 1D;
            var scaleY = config.EnableHudScaling ? Math.Max(config.MinHudScaleRatio, tableClientArea.Height / ReferenceTableHeight) : 1D;

            var width = tableClientArea.Width / scaleX + 2 * config.HudAreaGapX;
            var height = tableClientArea.Height / scaleY + 2 * config.HudAreaGapY;
            var centerX = tableClientArea.Left + tableClientArea.Width / 2;
            var centerY = tableClientArea.Top + tableClientArea.Height / 2;

            return new HudTableArea
            {
                PrescaledArea = new Rect(centerX - width / 2, centerY - height / 2, width, height),
                PrescaledGapX = config.HudAreaGapX,
                PrescaledGapY = config.HudAreaGapY,
                ScaleX = scaleX,
                ScaleY = scaleY
            };
        }
    }
}
