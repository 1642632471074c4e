/*
 * Builds and tears down chains of hover popup windows using attached properties. On hover, the
 * element's factory delegate produces a window. That window is linked to the element and to the
 * element's containing window, and it gets a tree id shared with any enclosing popup. It is also
 * given a delayed mouse-leave handler. The leave handlers hit-test the element under the cursor to
 * decide whether to keep popups, close only those below a window, or close every unpinned window
 * carrying the tree id. Child links form a chain through ChildPopupWindow, which
 * CloseAllChildPopups walks downward.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;

namespace ZenreVex.DataView
{
    public class PopupTreeHelper
    {
        /// <summary>
        /// Tree id shared by a hovered element, its popup and popups opened from inside that popup;
        /// Guid.Empty means the object belongs to no tree.
        /// </summary>
        public static readonly DependencyProperty GuidProperty =
            DependencyProperty.RegisterAttached(nameof(Guid), typeof(Guid), typeof(PopupTreeHelper),
                 new FrameworkPropertyMetadata(System.Guid.Empty));

        /// <summary>
        /// Set on a popup window, pointing back to the element whose hover opened it.
        /// </summary>
        public static readonly DependencyProperty ParentElementProperty =
            DependencyProperty.RegisterAttached("ParentElement", typeof(DependencyObject),
                typeof(PopupTreeHelper), new PropertyMetadata(null));

        /// <summary>
        /// Set on the hovered element and on its containing window; a popup's own value links to
        /// its next popup, forming the chain CloseAllChildPopups follows.
        /// </summary>
        public static readonly DependencyProperty ChildPopupWindowProperty =
            DependencyProperty.RegisterAttached("ChildPopupWindow", typeof(Window),
                typeof(PopupTreeHelper), new PropertyMetadata(null));

        /// <summary>
        /// Factory invoked on hover; returning null cancels opening the popup.
        /// </summary>
        public static readonly DependencyProperty CreatePopupFuncProperty =
            DependencyProperty.RegisterAttached("CreatePopupFunc", typeof(Func<Window>),
                typeof(PopupTreeHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty ParentDrawnElementProperty =
            DependencyProperty.RegisterAttached("ParentDrawnElement", typeof(object),
                typeof(PopupTreeHelper), new PropertyMetadata(null));

        /// <summary>
        /// Screen position of the cursor captured just before the popup is shown.
        /// </summary>
        public static readonly DependencyProperty MouseLocationWhenOpenedProperty =
            DependencyProperty.RegisterAttached("MouseLocationWhenOpened", typeof(Point),
                typeof(PopupTreeHelper), new PropertyMetadata(new Point()));

        /// <summary>
        /// Default wait, in milliseconds, that the root-element leave handler passes with its
        /// deferred closes.
        /// </summary>
        public const int BaseClosingPopupsDelaysMs = 300;

        public static Point GetMouseLocationWhenOpened(DependencyObject obj)
        {
            return (Point)obj.GetValue(MouseLocationWhenOpenedProperty);
        }

        public static void SetMouseLocationWhenOpened(DependencyObject obj, Point value)
        {
            obj.SetValue(MouseLocationWhenOpenedProperty, value);
        }

        public static object GetParentDrawnElement(DependencyObject obj)
        {
            return obj.GetValue(ParentDrawnElementProperty);
        }

        public static void SetParentDrawnElement(DependencyObject obj, object value)
        {
            obj.SetValue(ParentDrawnElementProperty, value);
        }

        public static Func<Window> GetCreatePopupFunc(DependencyObject obj)
        {
            return (Func<Window>)obj.GetValue(CreatePopupFuncProperty);
        }

        public static void SetCreatePopupFunc(DependencyObject obj, Func<Window> value)
        {
            obj.SetValue(CreatePopupFuncProperty, value);
        }

        public static Guid GetGuid(DependencyObject obj)
        {
            return (Guid)obj.GetValue(GuidProperty);
        }

        public static void SetGuid(DependencyObject obj, Guid value)
        {
            obj.SetValue(GuidProperty, value);
        }

        public static DependencyObject GetParentElement(DependencyObject obj)
        {
            return (DependencyObject)obj.GetValue(ParentElementProperty);
        }

        public static void SetParentElement(DependencyObject obj, DependencyObject value)
        {
            obj.SetValue(ParentElementProperty, value);
        }

        public static Window GetChildPopupWindow(DependencyObject obj)
        {
            return (Window)obj.GetValue(ChildPopupWindowProperty);
        }

        public static void SetChildPopupWindow(DependencyObject obj, Window value)
        {
            obj.SetValue(ChildPopupWindowProperty, value);
        }

        public static void OnMouseHovered(object sender, RoutedEventArgs e)
        {
            try
            {
                var hoveredElement = (DependencyObject)sender;

                //if we already created popup by hovering, than we will not repeat again
                var childWindow = GetChildPopupWindow(hoveredElement);
                // Skipping while a visible child exists keeps repeated hover events from stacking
                // duplicate popups; a hidden or closed window that is still referenced gets
                // replaced.
                if (childWindow != null && childWindow.IsVisible)
                    return;

                var popupWindow = GetCreatePopupFunc(hoveredElement).Invoke();
                if (popupWindow == null)
                    return;

                // The tree id is assigned first so the popup inherits the id of an enclosing popup
                // window rather than starting a new tree.
                SetGuid(hoveredElement, popupWindow);
                SetParentElement(popupWindow, hoveredElement);
                SetChildPopupWindow(hoveredElement, popupWindow);
                SetMouseLocationWhenOpened(popupWindow, MouseHelper.GetMousePositionOnScreen());

                var parentWindow = hoveredElement.FindParentWindow();

                // Linking the containing window as well lets CloseAllChildPopups on that window
                // reach this popup.
                if (parentWindow != null)
                    SetChildPopupWindow(parentWindow, popupWindow);

                // Further closing is driven by this popup's delayed mouse-leave, handled by
                // OnMouseLeavePopup.
                MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, OnMouseLeavePopup);

                popupWindow.Show();
            }
            catch (Exception ex)
            {
                // Exceptions are logged instead of propagating out of the event handler.
                LogSessions.Main.LogExceptionUnique(
                   $"in {nameof(PopupTreeHelper)}.{nameof(OnMouseHovered)}", 
                   ex);
            }
        }

        /// <summary>
        /// Decides what to close when the cursor leaves a popup. If the cursor is over nothing, the
        /// whole tree closes. If it is back on the element that opened this popup, everything stays
        /// open. If it is inside another window of the same tree, only popups beneath that window
        /// close. Anywhere else, the tree closes.
        /// </summary>
        public static void OnMouseLeavePopup(object sender, RoutedEventArgs e)
        {
            var window = (Window)sender;
            var guid = GetGuid(window);

            var elementUnderMouse = HitTestHelper.GetElementUnderMouse();

            if (elementUnderMouse == null)
            {
                ClosePopupsTree(guid);

                return;
            }

            //mouse is over the element that opened this popup
            if (Equals(GetChildPopupWindow(elementUnderMouse), window))
                return;


            var parentWindow = elementUnderMouse.FindParentWindow();

            while (true)
            {
                if (parentWindow != null)
                {
                    var guidParent = GetGuid(parentWindow);

                    // Example: moving from a third-level popup back into the first-level popup of
                    // the same tree closes the second and third levels and keeps the first.
                    if (guidParent.Equals(guid))
                    {
                        CloseAllChildPopups(parentWindow);

                        return;
                    }
                }

                ClosePopupsTree(guid);

                return;
            }
        }

        /// <summary>
        /// Handles the cursor leaving the element that opens a popup. Each close goes through
        /// ActionDelayHelper with the delay from GetDelayMs and a condition lambda. The lambda
        /// returns false while the cursor sits in the root's child popup, so moving into the popup
        /// does not count as leaving.
        /// </summary>
        public static async void OnMousLeaveRootElement(object sender, MouseEventArgs e)
        {
            var elementUnderMouse = HitTestHelper.GetElementUnderMouse();

            var rootElement = (DependencyObject)sender;
            var guid = GetGuid(rootElement);

            if (elementUnderMouse == null)
            {
                //wait for delay, then close only if mouse is not over the child popup
                await ActionDelayHelper.ExecuteWithDelayAsync(
                    () => { ClosePopupsTree(guid); },
                    () =>
                    {
                        // Hit-testing again here reads the cursor position when the condition
                        // runs, not the position captured when the leave event fired.
                        var currentElement = HitTestHelper.GetElementUnderMouse();
                        if (currentElement == null)
                            return true;

                        // Reads the root's link at evaluation time, so a popup opened after the
                        // leave is still recognised.
                        var currentChildPopup = GetChildPopupWindow(rootElement);
                        if (currentChildPopup == null)
                            return true;

                        return !Equals(currentElement.FindParentWindow(), currentChildPopup);
                    },
                    GetDelayMs(null));

                return;
            }

            if (Equals(GetChildPopupWindow(elementUnderMouse), rootElement))
                return;

            // With no popup open from this element, there is nothing to close.
            var childPopupWindow = GetChildPopupWindow(rootElement);

            if (childPopupWindow == null)
                return;

            var parentWindow = elementUnderMouse.FindParentWindow();

            // Cursor went to another window of the same tree: only popups chained below the root
            // element close; otherwise the entire tree closes.
            if (parentWindow != null && GetGuid(parentWindow).Equals(guid))
            {
                await ActionDelayHelper.ExecuteWithDelayAsync(
                    () => { CloseAllChildPopups(rootElement); },
                    () => { return !Equals(HitTestHelper.GetElementUnderMouse()?.FindParentWindow(), childPopupWindow); },
                    GetDelayMs(childPopupWindow));
            }
            else
            {
                await ActionDelayHelper.ExecuteWithDelayAsync(
                    () => { ClosePopupsTree(guid); },
                    () => { return !Equals(HitTestHelper.GetElementUnderMouse()?.FindParentWindow(), childPopupWindow); },
                    GetDelayMs(childPopupWindow));
            }
        }

        /// <summary>
        /// True only when the element directly under the cursor carries the id itself; the property
        /// is not inherited, so nested controls read Guid.Empty unless it was set on them.
        /// </summary>
        public static bool IsMouseOverPopupTree(Guid popupTreeGuid)
        {
            var elementUnderMouse = HitTestHelper.GetElementUnderMouse();

            if (elementUnderMouse == null)
                return false;

            return GetGuid(elementUnderMouse) == popupTreeGuid;
        }

        /// <summary>
        /// Reuses the containing window's id when that window is itself part of a tree, so nested
        /// popups join one tree; otherwise a fresh id is created. Example: hovering inside a popup
        /// with id A gives both the element and the new popup id A; hovering in a window whose id
        /// is Empty yields a new id.
        /// </summary>
        public static void SetGuid(DependencyObject rootElement, Window popupWindow)
        {
            var parentWindow = rootElement.FindParentWindow();
            Guid guid;

            if (parentWindow != null && GetGuid(parentWindow) != System.Guid.Empty)
                guid = GetGuid(parentWindow);
            else
                guid = System.Guid.NewGuid();

            SetGuid(rootElement, guid);

            SetGuid(popupWindow, guid);
        }

        public static void ClosePopupsTree(Guid guid)
        {
            // Windows outside any tree read Guid.Empty, so closing by Empty would hit unrelated
            // windows.
            if (guid == System.Guid.Empty)
                return;

            // Pinned windows survive even when their id matches.
            AppWindowsHelper.CloseWindows(x => GetGuid(x) == guid && !PinableWindowHelper.GetIsPinned(x));
        }

        public static void CloseAllChildPopupsOfParentWindow(DependencyObject el)
        {
            CloseAllChildPopups(el.FindParentWindow());
        }

        /// <summary>
        /// Walks the chain from obj's child downward, closing each window in turn; a pinned window
        /// stays open, but the walk still continues to its child.
        /// </summary>
        public static void CloseAllChildPopups(DependencyObject obj)
        {
            if (obj == null)
                return;

            var childWindow = GetChildPopupWindow(obj);

            while (childWindow != null)
            {
                childWindow.CloseIfNotPinned();
                childWindow = GetChildPopupWindow(childWindow);
            }
        }

        /// <summary>
        /// Callers in this class pass a popup window or null; the result is the base delay, 300 ms
        /// by default.
        /// </summary>
        public static int GetDelayMs(Window wnd, int baseDelayMs = BaseClosingPopupsDelaysMs)
        {
            return baseDelayMs;
        }

        /// <summary>
        /// Gives the same result as the overload above: the base delay passed in.
        /// </summary>
        public static int GetDelayMs(
            double popupX, double popupY, double popupWidth, double popupHeight, 
            Point initialMousePosition, Point currentMousePosition, int baseDelayMs)
        {
            return baseDelayMs;
        }
    }
}
