/*
 * Lets WPF elements be dragged with the mouse through attached properties. Setting Enabled to true
 * schedules the mouse handlers, and the other attached properties choose the button, the container
 * kind, mouse capture, a gate condition and how Moved is published. MouseDown records the screen
 * position and arms a drag. MouseMove turns each screen delta into a new Margin, Canvas Left/Top
 * or Window Left/Top, and MouseUp ends the drag and raises Moved. All drag state lives in static
 * fields shared by every element, so only one drag is tracked at a time, and the Window extension
 * methods set the needed properties in one call.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Security;
using System.Windows.Interop;

namespace Common
{
    public static class MovingHelper
    {
        #region Routed events
        /// <summary>
        /// Direct strategy: the event is raised on the dragged element only and does not route
        /// through the tree, so handlers must be added to that element itself.
        /// </summary>
        public static readonly RoutedEvent MovedEvent = EventManager.RegisterRoutedEvent("Moved", RoutingStrategy.Direct, typeof(MovedEventHandler), typeof(MovingHelper));

        /// <summary>
        /// Elements that are not a UIElement are ignored silently, and RemoveMovedHandler does the
        /// same.
        /// </summary>
        public static void AddMovedHandler(DependencyObject d, MovedEventHandler handler)
        {
            var uie = d as UIElement;
            if (uie != null) uie.AddHandler(MovedEvent, handler);
        }

        public static void RemoveMovedHandler(DependencyObject d, MovedEventHandler handler)
        {
            var uie = d as UIElement;
            if (uie != null) uie.RemoveHandler(MovedEvent, handler);
        }
        #endregion

        #region Dependency properties

        /// <summary>
        /// Only a change to true does work in the callback. Setting it back to false leaves the
        /// handlers attached, and MouseDown's Enabled check then refuses to start a drag.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(MovingHelper), new UIPropertyMetadata(false, new PropertyChangedCallback(EnabledPropertyChanged)));
        public static readonly DependencyProperty MoveByLeftMouseProperty = DependencyProperty.RegisterAttached("MoveByLeftMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty MoveByRightMouseProperty = DependencyProperty.RegisterAttached("MoveByRightMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty ContainerTypeProperty = DependencyProperty.RegisterAttached("ContainerType", typeof(ContainerTypes), typeof(MovingHelper), new UIPropertyMetadata(ContainerTypes.Grid));
        /// <summary>
        /// Defaults to true, so the handlers capture the mouse on press and release it on button up
        /// unless this is turned off.
        /// </summary>
        public static readonly DependencyProperty AllowCaptureMouseProperty = DependencyProperty.RegisterAttached("AllowCaptureMouse", typeof(bool), typeof(MovingHelper), new UIPropertyMetadata(true));
        public static readonly DependencyProperty MarginRestrictionProperty = DependencyProperty.RegisterAttached("MarginRestriction", typeof(MarginRestrictionTypes), typeof(MovingHelper), new PropertyMetadata(MarginRestrictionTypes.None));
        public static readonly DependencyProperty SubsribeOnPreviewEventsProperty = DependencyProperty.RegisterAttached("SubsribeOnPreviewEvents", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty PublishBoolEventContinuoslyProperty = DependencyProperty.RegisterAttached("PublishBoolEventContinuosly", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));
        /// <summary>
        /// A null Condition means drags are always allowed; otherwise it is called on each press.
        /// </summary>
        public static readonly DependencyProperty ConditionProperty = DependencyProperty.RegisterAttached("Condition", typeof(Func<bool>), typeof(MovingHelper), new PropertyMetadata(null));

        #endregion
        #region Containers
        /// <summary>
        /// Selects what MouseMove changes: Grid shifts Margin, Canvas shifts the attached Left and
        /// Top, and Desktop shifts a Window's Left and Top.
        /// </summary>
        public enum ContainerTypes
        {
            Grid,
            Canvas,
            Desktop
        }
        #endregion

        #region Event codebehinds
        private static void EnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fe = (FrameworkElement)d;
            if ((bool)e.NewValue)
            {
                // Handlers are attached on Loaded (or on the next dispatcher turn if already loaded),
                // so the button and preview settings are read then, not when Enabled changes.
                RoutedEventHandler attach = (s, e1) =>
                {
                    //Add handlers if object within visual tree
                    if (GetSubsribeOnPreviewEvents(fe))
                    {
                        
                        // The right button wins when both flags are set: in that case only the
                        // preview right-button and preview move handlers are added here.
                        if (GetMoveByRightMouse(fe))
                        {

                            fe.PreviewMouseRightButtonDown += MouseDown;
                            fe.PreviewMouseRightButtonUp += MouseUp;
                            fe.PreviewMouseMove += MouseMove;
                        }
                        else if (GetMoveByLeftMouse(fe))
                        {
                            fe.PreviewMouseLeftButtonDown += MouseDown;
                            fe.PreviewMouseLeftButtonUp += MouseUp;
                            fe.PreviewMouseMove += MouseMove;
                        }
                    }
                    else
                    {
                        if (GetMoveByRightMouse(fe))
                        {
                            fe.MouseRightButtonDown += MouseDown;
                            fe.MouseRightButtonUp += MouseUp;
                            fe.MouseMove += MouseMove;
                        }
                    }
                    // This block runs whatever the preview setting, so the bubbling left-button
                    // handlers are added whenever MoveByLeftMouse is true. MouseMove is skipped
                    // here when right is also set, because a move handler was already added above.
                    if (GetMoveByLeftMouse(fe))
                    {
                        fe.MouseLeftButtonDown += MouseDown;
                        fe.MouseLeftButtonUp += MouseUp;
                        if (!GetMoveByRightMouse(fe)) fe.MouseMove += MouseMove;
                    }
                };
                // An element that is already loaded will not raise Loaded again by itself, so
                // attaching is posted to the dispatcher instead. Either way it runs after the
                // current call, so flags set just after Enabled, as the Window helpers do, still
                // take effect.
                if (fe.IsLoaded) fe.Dispatcher.BeginInvoke(new Action(() => attach(fe, null)));
                else fe.Loaded += attach;
            }
        }
        #endregion


        #region Handlers
        /// <summary>
        /// Static drag state shared by all elements. mLastMousePosition is the screen point of the
        /// previous move. Despite its name, mStartMousePosition holds the sum of deltas applied
        /// since the press. MouseIsDown arms a drag, and MouseTopicalMoves records that at least
        /// one move was applied.
        /// </summary>
        static Point mStartMousePosition;
        static Point mLastMousePosition;
        static bool MouseIsDown;
        static bool MouseTopicalMoves = false;

        /// <summary>
        /// Starts a drag only when Enabled is true and Condition is null or returns true. It does
        /// not mark the event handled, so the press still reaches other handlers.
        /// </summary>
        private static void MouseDown(object sender, MouseButtonEventArgs args)
        {
            var fe = sender as UIElement;
            if (GetEnabled(fe))
            {
                if (GetCondition(fe) == null || GetCondition(fe)())
                {
                    // Capture keeps MouseMove and button-up arriving at this element even when the
                    // pointer leaves its bounds during a fast drag.
                    if (GetAllowCaptureMouse(fe)) fe.CaptureMouse();
                    mLastMousePosition = MousePositionProvider.GetMousePositionOnScreen();
                    // Resetting to (0,0) starts a new running total of deltas for this drag.
                    mStartMousePosition = new Point();
                    MouseIsDown = true;
                }
            }
        }

        
        /// <summary>
        /// Runs on every move, dragging or not, but shifts the element only while the configured
        /// button is pressed and MouseDown has armed a drag.
        /// </summary>
        private static void MouseMove(object sender, MouseEventArgs args)
        {
            var cp = MousePositionProvider.GetMousePositionOnScreen();
            DependencyObject d = (DependencyObject)sender;
            if (GetMoveByLeftMouse(d) && Mouse.LeftButton == MouseButtonState.Pressed ||
                GetMoveByRightMouse(d) && Mouse.RightButton == MouseButtonState.Pressed)
            {
                if (MouseIsDown)
                {
                    MouseTopicalMoves = true;
                    // Deltas are in the units returned by MousePositionProvider and are measured
                    // from the previous move, not from the press.
                    var dx = (cp.X - mLastMousePosition.X);
                    var dy = (cp.Y - mLastMousePosition.Y);
                    var el = (FrameworkElement)sender;
                    Point? scale = null;
                    switch (GetContainerType(el))
                    {
                        case ContainerTypes.Grid:
                            {
                                // When the parent Grid yields a scale, the delta is divided by its
                                // X and Y factors; for example, dx = 10 with scale X = 2 shifts
                                // the margin by 5. A parent that is not a Grid gives null, and
                                // then the raw delta is used.
                                if ((scale = (el.Parent as Grid)?.GetScaleTransform()).HasValue)
                                    el.Margin = el.Margin.Shift(dx / scale.Value.X, dy / scale.Value.Y, 0, 0);
                                else el.Margin = el.Margin.Shift(dx, dy, 0, 0);
                            }
                            break;
                        case ContainerTypes.Canvas:
                            // Inside a Canvas the attached Left and Top values are shifted. If
                            // they were never set, Canvas.GetLeft returns NaN, which is read
                            // as 0.
                            if ((scale = (el.Parent as Canvas)?.GetScaleTransform()).HasValue)
                            {
                                Canvas.SetLeft(el, OrZero(Canvas.GetLeft(el)) + dx / scale.Value.X);
                                Canvas.SetTop(el, OrZero(Canvas.GetTop(el)) + dy / scale.Value.Y);
                            }
                            else
                            {
                                Canvas.SetLeft(el, OrZero(Canvas.GetLeft(el)) + dx);
                                Canvas.SetTop(el, OrZero(Canvas.GetTop(el)) + dy);
                            }
                            break;
                        // Desktop moves by the raw delta with no scale, so scale stays null and
                        // the published delta equals (dx, dy).
                        case ContainerTypes.Desktop:
                            (el as Window).Left += dx;
                            (el as Window).Top += dy;
                            break;
                    }
                    // This is the delta actually applied to the element: a screen move of (10, 6)
                    // under scale (2, 2) gives (5, 3).
                    var delta = (scale == null) ? new Point(dx,dy) : new Point(dx / scale.Value.X, dy / scale.Value.Y);
                    // Adds this step to the running total; after steps of (5, 3) and (2, -1) the
                    // total is (7, 2).
                    mStartMousePosition = mStartMousePosition.Shift(delta);
                    // Restrictions run after the shift, so a step that pushed a margin negative is
                    // corrected within the same event.
                    ApplyRestrictions(el);
                    // In continuous mode Moved fires on every step with that step's delta.
                    // Otherwise MouseUp fires it once with the total.
                    if (GetPublishBoolEventContinuosly(d) && el != null) el.RaiseEvent(new MovedEventArgs { Delta = delta, RoutedEvent = MovedEvent });
                }
            }
            // Updating this on every call, even outside a drag, keeps the next delta relative to
            // the latest pointer position.
            mLastMousePosition = cp;
        }

        /// <summary>
        /// Ends any drag on button up. Moved is raised and the event marked handled only if at
        /// least one move was applied, so a plain click without movement is left unhandled.
        /// </summary>
        private static void MouseUp(object sender, MouseButtonEventArgs args)
        {
            var el = sender as FrameworkElement;
            if (GetAllowCaptureMouse(el)) el.ReleaseMouseCapture();
            MouseIsDown = false;
            if (MouseTopicalMoves)
            {
                MouseTopicalMoves = false;
                if (el != null && !GetPublishBoolEventContinuosly(el))
                {
                    el.RaiseEvent(new MovedEventArgs { Delta = mStartMousePosition, RoutedEvent = MovedEvent });
                }
                args.Handled = true;
            }
        }

        /// <summary>
        /// Only Margin is inspected, so Canvas and Desktop drags, which do not change Margin, are
        /// not limited by this.
        /// </summary>
        private static void ApplyRestrictions(FrameworkElement el)
        {
            var marginRestriction = GetMarginRestriction(el);
            switch(marginRestriction)
            {
                case MarginRestrictionTypes.None:
                    break;
                // A negative Left or Top margin is passed negated to ShiftMargin, so a Left of -3
                // gives ShiftMargin(3, 0).
                case MarginRestrictionTypes.LeftTop:
                    if (el.Margin.Left < 0)
                    {
                        el.ShiftMargin(-el.Margin.Left, 0);
                    }
                    if (el.Margin.Top < 0)
                    {
                        el.ShiftMargin(0, -el.Margin.Top);
                    }
                    break;
            }
        }

        private static double OrZero(double v)
        {
            return double.IsNaN(v) ? 0 : v;
        }

        #region Args
        public delegate void MovedEventHandler(object sender, MovedEventArgs args);
        /// <summary>
        /// Delta is the per-step delta in continuous mode and the total since the press otherwise.
        /// For Grid and Canvas it is the scaled-down value when a scale was found.
        /// </summary>
        public class MovedEventArgs : RoutedEventArgs
        {
            public Point Delta;
        }
        #endregion

        #endregion

        #region Dependency properties

        #region Enabled
        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }
        #endregion

        #region MoveByLeftMouse
        public static bool GetMoveByLeftMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveByLeftMouseProperty);
        }

        public static void SetMoveByLeftMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveByLeftMouseProperty, value);
        }
        #endregion

        #region MoveByRightMouse
        public static bool GetMoveByRightMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(MoveByRightMouseProperty);
        }

        public static void SetMoveByRightMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(MoveByRightMouseProperty, value);
        }
        #endregion

        #region Container type
        public static ContainerTypes GetContainerType(DependencyObject obj)
        {
            return (ContainerTypes)obj.GetValue(ContainerTypeProperty);
        }

        public static void SetContainerType(DependencyObject obj, ContainerTypes value)
        {
            obj.SetValue(ContainerTypeProperty, value);
        }
        #endregion

        #region AllowCaptureMouse
        public static bool GetAllowCaptureMouse(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowCaptureMouseProperty);
        }

        public static void SetAllowCaptureMouse(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowCaptureMouseProperty, value);
        }
        #endregion

        #region Margin restriction
        public static MarginRestrictionTypes GetMarginRestriction(DependencyObject obj)
        {
            return (MarginRestrictionTypes)obj.GetValue(MarginRestrictionProperty);
        }

        public static void SetMarginRestriction(DependencyObject obj, MarginRestrictionTypes value)
        {
            obj.SetValue(MarginRestrictionProperty, value);
        }
        #endregion

        #region Subsribe on preview events
        public static bool GetSubsribeOnPreviewEvents(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubsribeOnPreviewEventsProperty);
        }

        public static void SetSubsribeOnPreviewEvents(DependencyObject obj, bool value)
        {
            obj.SetValue(SubsribeOnPreviewEventsProperty, value);
        }
        #endregion

        #region Publish bool mouse move continuosly
        public static bool GetPublishBoolEventContinuosly(DependencyObject obj)
        {
            return (bool)obj.GetValue(PublishBoolEventContinuoslyProperty);
        }

        public static void SetPublishBoolEventContinuosly(DependencyObject obj, bool value)
        {
            obj.SetValue(PublishBoolEventContinuoslyProperty, value);
        }
        #endregion

        #region Condition
        public static Func<bool> GetCondition(DependencyObject obj)
        {
            return (Func<bool>)obj.GetValue(ConditionProperty);
        }

        public static void SetCondition(DependencyObject obj, Func<bool> value)
        {
            obj.SetValue(ConditionProperty, value);
        }
        #endregion

        #endregion

        #region Windowing

        /// <summary>
        /// Setting Enabled first works because attaching is deferred until Loaded or the next
        /// dispatcher turn, and by then the left-button flag and Desktop type are set. Returns the
        /// window for chaining.
        /// </summary>
        public static T ToMoveWindowByLeftMouse<T>(this T wnd, bool value = true) where T:Window
        {
            if (value)
            {
                MovingHelper.SetEnabled(wnd, true);
                MovingHelper.SetMoveByLeftMouse(wnd, true);
                MovingHelper.SetContainerType(wnd, ContainerTypes.Desktop);
            }
            else
            {
                // Passing false clears only the left-button flag. Handlers already attached stay,
                // but MouseMove checks this flag on each move, so left-button dragging stops.
                SetMoveByLeftMouse(wnd, false);
            }
            return wnd;
        }




        /// <summary>
        /// Enabled is set only when it is false, and setting it to true again would not schedule
        /// attaching anyway. So if the window was already enabled and its attach step has run, this
        /// call adds no right-button handlers. A false condition leaves the window unchanged.
        /// </summary>
        public static T ToMoveByRightMouse<T>(this T wnd, bool condition = true) where T: Window
        {
            if (condition)
            {
                if (!GetEnabled(wnd)) MovingHelper.SetEnabled(wnd, true);
                MovingHelper.SetMoveByRightMouse(wnd, true);
                MovingHelper.SetContainerType(wnd, ContainerTypes.Desktop);
            }
            return wnd;
        }
        #endregion
    }
}
