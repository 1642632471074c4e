/*
 * Places a seat's HUD inside a table window. A per-seat origin is scaled to the window size,
 * shifted by the surrounding gap, and shifted again by a user delta stored as fractions of the
 * window size. If the result leaves the window-plus-gap area, the saved deltas matching these
 * parameters are deleted and saved, and the origin alone is used.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.Hud
{
    public class HudDeltaHelper
    {
        public static Point GetPosition(HudDeltaParams pars, Size tableWindowAreSize, double hudAreaGapX, double hudAreaGapY)
        {
            Point delta = ConfigHudDeltas.I.GetDelta(pars);
            var origin = pars.Room != Poker.Rooms.PokerMaster ? HudOriginsProvider.GetOrigin(pars.SeatNmb, pars.TableSize) : PokerMaster.ConfigPokerMaster.I.GetHudOrigin(pars.TableSize, pars.SeatNmb);
            // E.g. origin (0.5, 0.25) in an 800×600 window with gaps 20 and 10 and delta (0.1, 0)
            // gives (400+20+80, 150+10) = (500, 160).
            var shiftedPoint = origin.Scale(tableWindowAreSize.Width, tableWindowAreSize.Height)
                .Shift(hudAreaGapX, hudAreaGapY)
                .Shift(delta.X * tableWindowAreSize.Width, delta.Y * tableWindowAreSize.Height);
            if (IsInVisibleArea(shiftedPoint, tableWindowAreSize, hudAreaGapX, hudAreaGapY) == false)
            {
                ConfigHudDeltas.I.HudUserDeltas.RemoveAll(x => x.Hits(pars));
                ConfigHudDeltas.I.Save();
                return origin.Scale(tableWindowAreSize.Width, tableWindowAreSize.Height).Shift(hudAreaGapX, hudAreaGapY);
            }
            return shiftedPoint;
        }

        public static bool IsInVisibleArea(Point point, Size tableWindowAreaSize, double hudAreaGapX, double hudAreaGapY)
        {
            Size hudAreaSize = GetHudAreaSize(tableWindowAreaSize, hudAreaGapX, hudAreaGapY);
            return 0 <= point.X && point.X <= hudAreaSize.Width && 0 <= point.Y && point.Y <= hudAreaSize.Height;
        }

        public static Size GetHudAreaSize(Size tableWindowAreaSize, double hudAreaGapX, double hudAreaGapY)
        {
            // The gap is added on both sides: an 800×600 window with gaps 20 and 10 gives 840×620.
            return new Size(tableWindowAreaSize.Width + 2 * hudAreaGapX, tableWindowAreaSize.Height + 2 * hudAreaGapY);
        }

        public static Point GetDeltaToHitVisibleArea(Point position, Size hudAreaSize)
        {
            // Clamps each coordinate into the area; e.g. (-5, 700) in 840×620 clamps to (0, 620),
            // so the returned delta is (5, -80), and a point already inside gives (0, 0).
            Point hittedPosition = new Point(Math.Max(0, Math.Min(position.X, hudAreaSize.Width)), Math.Max(0, Math.Min(position.Y, hudAreaSize.Height)));
            return new Point(hittedPosition.X - position.X, hittedPosition.Y - position.Y);
        }
    }
}
