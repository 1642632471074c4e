using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// What a popup window does when it is clicked or moved. A click is a press and release of a
    /// button on the window, not handled by its content, without the mouse moving in between, so
    /// dragging the window is not taken for a click. Each behaviour is switched on or off by its
    /// bool; on a click the window's click actions run first, then it is pinned, then closed.
    /// </summary>
    public static class PopupWindowBehaviours
    {
        private static readonly DependencyProperty BehavioursProperty = DependencyProperty.RegisterAttached("Behaviours",
            typeof(Behaviours), typeof(PopupWindowBehaviours), new PropertyMetadata(null));

        private class Behaviours
        {
            public bool PinOnLeftClick;
            public bool PinOnRightClick;
            public bool PinOnMoved;
            public bool CloseOnLeftClick;
            public Func<bool> CloseOnLeftClickCondition;
            public bool CloseOnRightClick;
            public Func<bool> CloseOnRightClickCondition;
            public readonly List<Action> LeftClickActions = new List<Action>();
            public Point? PressedAt;
        }

        public static T ToPinOnRightClick<T>(this T wnd, bool value = true) where T : Window
        {
            Get(wnd).PinOnRightClick = value;
            return wnd;
        }

        public static T ToPinOnMouseClick<T>(this T wnd, bool visible = true) where T : Window
        {
            Behaviours behaviours = Get(wnd);
            behaviours.PinOnLeftClick = visible;
            behaviours.PinOnRightClick = visible;
            return wnd;
        }

        public static T ToPinOnMoved<T>(this T wnd, bool visible = true) where T : Window
        {
            Get(wnd).PinOnMoved = visible;
            return wnd;
        }

        /// <summary>
        /// With a condition the window closes only when it holds at the click; the same for
        /// ToCloseOnRightClick.
        /// </summary>
        public static T ToCloseOnLeftClick<T>(this T wnd, bool value = true, Func<bool> condition = null) where T : Window
        {
            Behaviours behaviours = Get(wnd);
            behaviours.CloseOnLeftClick = value;
            behaviours.CloseOnLeftClickCondition = condition;
            return wnd;
        }

        public static T ToCloseOnRightClick<T>(this T wnd, bool value = true, Func<bool> condition = null) where T : Window
        {
            Behaviours behaviours = Get(wnd);
            behaviours.CloseOnRightClick = value;
            behaviours.CloseOnRightClickCondition = condition;
            return wnd;
        }

        public static void AddLeftClickAction(Window wnd, Action action)
        {
            Get(wnd).LeftClickActions.Add(action);
        }

        private static Behaviours Get(Window wnd)
        {
            var behaviours = (Behaviours)wnd.GetValue(BehavioursProperty);
            if (behaviours != null)
                return behaviours;

            behaviours = new Behaviours();
            wnd.SetValue(BehavioursProperty, behaviours);
            wnd.AddHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler((s, e) => behaviours.PressedAt = MousePositionProvider.GetMousePositionOnScreen()), true);
            wnd.MouseUp += (s, e) => OnMouseUp(wnd, behaviours, e);
            MovingHelper.AddMovedHandler(wnd, (s, e) =>
            {
                if (behaviours.PinOnMoved)
                    wnd.SetIsPinned(true);
            });
            return behaviours;
        }

        private static void OnMouseUp(Window wnd, Behaviours behaviours, MouseButtonEventArgs e)
        {
            if (behaviours.PressedAt == null)
                return;

            Vector move = MousePositionProvider.GetMousePositionOnScreen() - behaviours.PressedAt.Value;
            behaviours.PressedAt = null;
            if (Math.Abs(move.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(move.Y) > SystemParameters.MinimumVerticalDragDistance)
                return;

            if (e.ChangedButton == MouseButton.Left)
            {
                behaviours.LeftClickActions.ForEach(x => x());
                if (behaviours.PinOnLeftClick)
                    wnd.SetIsPinned(true);
                if (behaviours.CloseOnLeftClick && (behaviours.CloseOnLeftClickCondition == null || behaviours.CloseOnLeftClickCondition()))
                    wnd.Close();
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                if (behaviours.PinOnRightClick)
                    wnd.SetIsPinned(true);
                if (behaviours.CloseOnRightClick && (behaviours.CloseOnRightClickCondition == null || behaviours.CloseOnRightClickCondition()))
                    wnd.Close();
            }
        }
    }
}
