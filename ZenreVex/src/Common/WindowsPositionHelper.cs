/*
 * Places windows near the mouse while keeping them on the monitor under it. GetStartingPointBounds
 * gives the area where a window's top-left corner may go. The Loaded handlers then pick the point
 * of that area nearest the mouse, because only then is the window's actual size known.
 */
using System;
using Common;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Common
{
    public static class WindowsPositionHelper
    {
        #region Static

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetStartingPointBounds(double wndWidth, double wndHeight, Rect workingArea)
        {
            // For example, a 1920×1080 area at (0,0) and a 400×300 window give bounds
            // (0,0,1520,780); a window larger than the area gets a bound of width or height 1,
            // which leaves about one unit of room at the area's origin.
            return new Rect(workingArea.X, workingArea.Y, Math.Max(1, workingArea.Width - wndWidth), Math.Max(1, workingArea.Height - wndHeight));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point GetStartPointToFitScreen(double wndWidth, double wndHeight)
        {
            var workingArea = WorkingAreaProvider.GetMonitorAreaUnderMouse();
            var position = MousePositionProvider.GetMousePositionOnScreen();
            var bounds = GetStartingPointBounds(wndWidth, wndHeight, workingArea);

            return bounds.GetNearestPointTo(position);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window SetOpenToFitWorkingArea(this Window wnd)
        {
            wnd.Loaded += (s, e) =>
            {
                // ActualWidth and ActualHeight are read inside Loaded because before layout they
                // are still 0.
                var point = GetStartPointToFitScreen(wnd.ActualWidth, wnd.ActualHeight);

                wnd.Left = point.X;
                wnd.Top = point.Y;
            };

            return wnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window SetOpenToFitWorkingArea(this Window wnd, double dx, double dy)
        {
            wnd.Loaded += (s, e) =>
            {
                var workingArea = WorkingAreaProvider.GetMonitorAreaUnderMouse();
                var mousePos = MousePositionProvider.GetMousePositionOnScreen();
                var startingBounds = GetStartingPointBounds(wnd.ActualWidth, wnd.ActualHeight, workingArea);

                // The mouse position is offset by dx and dy before the nearest allowed point is
                // found, so the window opens at that offset when there is room for it.
                var pos = startingBounds.GetNearestPointTo(mousePos.Shift(dx, dy));
                wnd.Left = pos.X;
                wnd.Top = pos.Y;
            };

            return wnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanBeMoved(this Window wnd)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Window ReduceHeightToFitWorkingArea(this Window wnd)
        {
            // Limits only MaxHeight, using the monitor under the mouse at the time of this call.
            wnd.MaxHeight = PopupHeightHelper.GetPopupMaxHeight(WorkingAreaProvider.GetMonitorAreaUnderMouse().Height);

            return wnd;
        }

        #endregion
    }
}
