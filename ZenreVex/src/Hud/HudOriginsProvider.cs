using System;
using System.Windows;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Where a seat's HUD panels start by default, as a share of the table's client area: the
    /// seats go clockwise round the table from the top, seat 1 right of the top and, on a 9-max
    /// table, seat 5 at the bottom. Seat 0, the board's, is the table's centre; the HUD menu's
    /// place is its top left corner.
    /// </summary>
    public static class HudOriginsProvider
    {
        public const int HudMenuSeatNmb = -1;

        private const double RadiusX = 0.38;
        private const double RadiusY = 0.34;

        /// <summary>
        /// How far a panel's top left corner lies up and left of its seat's centre.
        /// </summary>
        private const double PanelShiftX = 0.06;
        private const double PanelShiftY = 0.04;

        public static Point GetOrigin(int seatNmb, int tableSize)
        {
            return GetOrigin(seatNmb, tableSize, RadiusX, RadiusY);
        }

        /// <summary>
        /// The origin on a table whose seats lie on an ellipse of these radii round the centre.
        /// </summary>
        public static Point GetOrigin(int seatNmb, int tableSize, double radiusX, double radiusY)
        {
            if (seatNmb == HudMenuSeatNmb)
                return new Point(0, 0);

            if (tableSize <= 0 || seatNmb < 1 || seatNmb > tableSize)
                return new Point(0.5 - PanelShiftX, 0.5 - PanelShiftY);

            var angle = 2 * Math.PI * (seatNmb - 0.5) / tableSize;
            var x = 0.5 + radiusX * Math.Sin(angle) - PanelShiftX;
            var y = 0.5 - radiusY * Math.Cos(angle) - PanelShiftY;
            return new Point(Math.Max(0, Math.Min(1, x)), Math.Max(0, Math.Min(1, y)));
        }
    }
}
