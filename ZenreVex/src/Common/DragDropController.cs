/*
 * Runs drag and drop through WPF attached properties, with all drag state kept in static fields,
 * so only one drag can be in progress at a time. Setting IsDragSource hooks the drag-initiated
 * events. StartDrag then gets a DragInfo from the element's DataContext, enables drop on the
 * window and runs the blocking DoDragDrop call. While that call runs, the window and target
 * DragOver handlers move a template-based adorner, and targets decide the drop effect through
 * DragDropCastHelper. A drop on an IsDropTarget element hands the DragInfo to
 * DragDropCastHelper.Drop, and afterwards StartDrag unhooks its handlers and restores the saved
 * window state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using Common;
using Gurock.SmartInspect;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class DragDropController
    {
        /// <summary>
        /// The window that holds the current drag source; it is the coordinate frame for placing
        /// the adorner, and its AllowDrop is forced on for the length of a drag.
        /// </summary>
        private static Window _window;
        /// <summary>
        /// Mouse position relative to the window when the drag started; subtracting it from later
        /// cursor positions gives the distance the cursor has moved.
        /// </summary>
        private static Point _dragOffset;
        private static Point _draggedItemPosition;

        /// <summary>
        /// Payload of the drag in progress; it is null outside a drag, so drag-over and drop
        /// handlers do nothing without it.
        /// </summary>
        private static DragInfo _dragInfo;

        /// <summary>
        /// AllowDrop value the window had before the drag, put back once the drag ends or is
        /// abandoned.
        /// </summary>
        private static bool _initialWindowAllowDrop;
        /// <summary>
        /// Created on the first position update that has a template, and cleared by DetachAdorner
        /// so the next drag builds a fresh one.
        /// </summary>
        private static DraggedAdorner _draggedAdorner;

        private static FrameworkElement _draggedObj;
        /// <summary>
        /// Mouse position inside the dragged element at the start, that is, where the user grabbed
        /// it.
        /// </summary>
        private static Point _dragStartPosition;
        /// <summary>
        /// Guards StartDrag, so a second drag-initiated event that arrives during a drag is
        /// ignored.
        /// </summary>
        private static bool _isDragging;

        #region IsDragSource
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragSourceProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        /// <summary>
        /// Changing this property hooks the StartDragEvent handlers on the element, which makes it
        /// able to start drags.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached(
                "IsDragSource",
                typeof(bool),
                typeof(DragDropController),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsDragSourceChanged)));
        #endregion

        #region AdornerTemplate
        /// <summary>
        /// When this is null on the drag source, no adorner is shown during the drag.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateProperty =
            DependencyProperty.RegisterAttached(
                "AdornerTemplate",
                typeof(DataTemplate),
                typeof(DragDropController),
                new PropertyMetadata(null));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTemplate GetAdornerTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(AdornerTemplateProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAdornerTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(AdornerTemplateProperty, value);
        }
        #endregion
        #region IsDropTarget
        /// <summary>
        /// Only a change to true has an effect: the element then accepts drops and gets the Drop
        /// and DragOver handlers.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached(
                "IsDropTarget",
                typeof(bool),
                typeof(DragDropController),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsDropTargetChanged)));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDropTargetProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }
        #endregion

        #region IsDragging
        /// <summary>
        /// Set to true on the source element while its drag runs and back to false afterwards, also
        /// when no drag data was available.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.RegisterAttached(
                "IsDragging",
                typeof(bool),
                typeof(DragDropController),
                new PropertyMetadata(default(bool)));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDragging(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDraggingProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDragging(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDraggingProperty, value);
        }
        #endregion

        #region AdornerTemplateConverter
        /// <summary>
        /// Read only by the two-argument GetAdornerTemplate overload, where it takes precedence
        /// over AdornerTemplate.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateConverterProperty =
            DependencyProperty.RegisterAttached(
                "AdornerTemplateConverter",
                typeof(AdornerTemplateConverter),
                typeof(DragDropController),
                new PropertyMetadata(null));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AdornerTemplateConverter GetAdornerTemplateConverter(DependencyObject obj)
        {
            return (AdornerTemplateConverter)obj.GetValue(AdornerTemplateConverterProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAdornerTemplateConverter(DependencyObject obj, AdornerTemplateConverter value)
        {
            obj.SetValue(AdornerTemplateConverterProperty, value);
        }
        #endregion

        #region RoutingStrategy

        /// <summary>
        /// Chooses which handler starts the drag: Bubble, the default, uses the bubbling
        /// DragInitiated handler, and Tunnel uses the preview handler; with any other value neither
        /// handler starts a drag.
        /// </summary>
        public static readonly DependencyProperty RoutingStrategyProperty =
            DependencyProperty.RegisterAttached(
                "RoutingStrategy",
                typeof(RoutingStrategy),
                typeof(DragDropController),
                new PropertyMetadata(RoutingStrategy.Bubble));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RoutingStrategy GetRoutingStrategy(DependencyObject obj)
        {
            return (RoutingStrategy)obj.GetValue(RoutingStrategyProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRoutingStrategy(DependencyObject obj, RoutingStrategy value)
        {
            obj.SetValue(RoutingStrategyProperty, value);
        }

        #endregion
        #region Event Handlers
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dropTarget = d as FrameworkElement;
            // Ignores elements that are not FrameworkElements and any new value other than true.
            if (dropTarget == null || !Equals(e.NewValue, true))
            {
                return;
            }
            dropTarget.AllowDrop = true;
            dropTarget.Drop += OnDrop;
            dropTarget.DragOver += OnDragOver;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDragOver(object sender, DragEventArgs e)
        {
            // The adorner follows the cursor even over targets that will refuse the drop.
            UpdateDraggedAdornerLocation(e.GetPosition(_window));
            var dropTarget = sender as FrameworkElement;
            if (_dragInfo == null)
            {
                return;
            }
            // Data that implements IDependsOnDropTarget is told the current target before CanDrop
            // runs, so it can take part in that check.
            _dragInfo.GetDatasDependantOnDropTarget().ForEach(x => x.OnDragOver(dropTarget));
            if (!DragDropCastHelper.CanDrop(dropTarget.DataContext, _dragInfo))
            {
                // A refused target leaves the event unhandled, so it routes up to the window,
                // whose handler also sets None.
                e.Effects = DragDropEffects.None;
                return;
            }
            e.Effects = DragDropEffects.Move;
            // Marking the event handled stops the window's DragOver handler from resetting the
            // effect to None.
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDrop(object sender, DragEventArgs e)
        {
            // Ignores drops that arrive before this controller has ever started a drag.
            if (_draggedObj == null)
            {
                return;
            }
            // The adorner is removed before the remaining checks, so it disappears even when the
            // drop is then refused.
            DetachAdorner();

            var dropTarget = sender as FrameworkElement;
            if (_dragInfo == null)
            {
                return;
            }

            _dragInfo.DropPoint = e.GetPosition(dropTarget);

            // For a ScrollViewer the point is shifted by the content offsets, so it refers to the
            // scrolled content rather than to the visible viewport.
            if (dropTarget is ScrollViewer)
            {
                _dragInfo.DropPoint = _dragInfo.DropPoint
                    .Shift(((ScrollViewer)dropTarget).ContentHorizontalOffset, ((ScrollViewer)dropTarget).ContentVerticalOffset);
            }

            // CanDrop is checked again at drop time, because data that depends on the drop target
            // may have changed it since the last DragOver.
            if (DragDropCastHelper.CanDrop(dropTarget.DataContext, _dragInfo))
            {
                DragDropCastHelper.Drop(dropTarget.DataContext, _dragInfo);
                e.Handled = true;
            }
        }
        #endregion

        #region Drag Support
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both the bubbling and the preview handler are added; RoutingStrategy later decides
            // which of them acts.
            StartDragEvent.SetEnabled(d, true);
            StartDragEvent.AddDragInitiatedHandler(d, OnStartDrag);
            StartDragEvent.AddPreviewDragInitiatedHandler(d, OnPreviewStartDrag);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnStartDrag(object sender, RoutedEventArgs e)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Bubble)
            {
                StartDrag(sender.Cast<FrameworkElement>());
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnPreviewStartDrag(object sender, RoutedEventArgs e)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Tunnel)
            {
                StartDrag(sender.Cast<FrameworkElement>());
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartDrag(FrameworkElement dragSourceElement)
        {
            // Prevents a nested start while DoDragDrop is still running.
            if (_isDragging)
            {
                return;
            }
            _isDragging = true;
            _draggedObj = dragSourceElement;
            _window = Window.GetWindow(_draggedObj);
            // The window must accept drops, or its DragEnter and DragOver handlers, which move the
            // adorner, would not run.
            _initialWindowAllowDrop = _window.AllowDrop;
            _window.AllowDrop = true;
            // These two reference points drive the adorner placement in
            // UpdateDraggedAdornerLocation.
            _dragOffset = Mouse.GetPosition(_window);
            _dragStartPosition = Mouse.GetPosition(_draggedObj);

            _dragInfo = DragDropCastHelper.GetDragData(_draggedObj.DataContext);
            // Null means the DataContext offers nothing to drag: the window state is put back and
            // no drag takes place.
            if (_dragInfo == null)
            {
                _window.AllowDrop = _initialWindowAllowDrop;
                SetIsDragging(_draggedObj, false);
                _isDragging = false;
                return;
            }

            SetIsDragging(_draggedObj, true);

            _window.DragEnter += OnDragEnter;
            _window.DragOver += OnWindowDragOver;
            _window.DragLeave += OnDragLeave;
            try
            {
                // DoDragDrop blocks until the drag ends, and every DragOver and Drop handler runs
                // inside this call. The adorner is detached afterwards so that a cancel, or a drop
                // outside any target, does not leave it on screen.
                DragDrop.DoDragDrop(_draggedObj, _dragInfo, DragDropEffects.All);
                DetachAdorner();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the cleanup below still runs.
                LogSessions.Main.LogException("in DrapDropController.StartDrag", ex);
            }

            _window.DragEnter -= OnDragEnter;
            _window.DragOver -= OnWindowDragOver;
            _window.DragLeave -= OnDragLeave;
            // Clearing the payload makes stray drag events that arrive later do nothing.
            _dragInfo = null;

            _window.AllowDrop = _initialWindowAllowDrop;
            SetIsDragging(_draggedObj, false);
            _isDragging = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDragEnter(object sender, DragEventArgs e)
        {
            UpdateDraggedAdornerLocation(e.GetPosition(_window));
            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnWindowDragOver(object sender, DragEventArgs e)
        {
            UpdateDraggedAdornerLocation(e.GetPosition(_window));
            // Over areas that are not targets the effect is None; targets that accept the drop
            // handle DragOver first, so this line does not reach them.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region Adorner

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateDraggedAdornerLocation(Point cursorPosition)
        {
            // Builds the adorner on first use in the adorner layer of the window's content;
            // without a template it returns and nothing is drawn.
            if (_draggedAdorner == null)
            {
                if (GetAdornerTemplate(_draggedObj) == null)
                {
                    return;
                }
                var layer = AdornerLayer.GetAdornerLayer((_window.Content as FrameworkElement));
                _draggedAdorner = new DraggedAdorner(_draggedObj.DataContext,
                    GetAdornerTemplate(_draggedObj), _draggedObj, layer);
            }
            // Horizontal position is cursor movement plus the grab point, minus half the adorner
            // width to centre it. Example: the drag started at window x=100 with the grab at x=40,
            // the cursor is now at x=300 and the adorner is 80 wide, giving 300-100+40-40=200.
            var left = cursorPosition.X - _dragOffset.X + _dragStartPosition.X - _draggedAdorner.ActualWidth / 2;

            _draggedAdorner.SetPosition(left, cursorPosition.Y - _dragOffset.Y + _draggedItemPosition.Y + 15);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DetachAdorner()
        {
            // The field is cleared after Detach so the next position update creates a new adorner.
            _draggedAdorner?.Detach();
            _draggedAdorner = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DataTemplate GetAdornerTemplate(DependencyObject d, DragInfo dragInfo)
        {
            // A converter set on the element takes precedence and can choose a template from the
            // drag payload.
            if (GetAdornerTemplateConverter(d) != null)
            {
                return GetAdornerTemplateConverter(d).Convert(dragInfo);
            }
            return GetAdornerTemplate(d);
        }
        #endregion
    }
    /// <summary>
    /// A payload keyed by type that DragDropCastHelper builds and reads; DropPoint is filled in at
    /// drop time, in the drop target's coordinates.
    /// </summary>
    public class DragInfo
    {
        /// <summary>
        /// AddData keys entries by the compile-time type and AddDataAndCast by the runtime type, so
        /// one object can appear under different keys depending on which was used.
        /// </summary>
        public Dictionary<Type, object> Datas = new Dictionary<Type, object>();
        public Point DropPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetData<T>()
        {
            // Finds the first value assignable to T, not an exact key match, so asking for a base
            // type or interface returns any matching entry. If nothing matches, the default pair's
            // null value is cast to T.
            return (T)Datas.FirstOrDefault(kv => kv.Value is T).Value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DragInfo AddData<T>(T data)
        {
            Datas.AddOrSet(typeof(T), data);
            // Returns the same instance so that calls can be chained.
            return this;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddDataAndCast(object data)
        {
            // Null is skipped because its runtime type cannot be read for the key.
            if (data != null)
            {
                Datas.AddOrSet(data.GetType(), data);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<IDependsOnDropTarget> GetDatasDependantOnDropTarget()
        {
            // OnDragOver uses these entries to tell them the target currently under the cursor.
            return Datas.Values.OfType<IDependsOnDropTarget>();
        }
    }
}
