/*
 * Attached behaviour that raises PreviewDragInitiated (tunnelling) and DragInitiated (bubbling) on
 * an element when the mouse moves past the system drag distance while a button is held. Setting
 * Enabled hooks left or right button handlers, chosen by DragByRightMouse, once the element is
 * loaded. A press records the start position and subscribes the mouse-move handlers, each move is
 * checked by CanStartDrag, and a release or a raised DragInitiated unsubscribes them. The start
 * position and button flags are static, so every element using the behaviour shares them, and
 * IsBlocked on the pressed element or an ancestor suppresses the drag.
 */
using System.Windows.Input;
using System.Windows;
using System;
using Common;

namespace ZenreVex.Common
{
    public class StartDragEvent
    {
        /// <summary>
        /// Raised from OnMouseMove, which then stops tracking moves, so one press yields at most
        /// one DragInitiated.
        /// </summary>
        public static readonly RoutedEvent DragInitiatedEvent =
            EventManager.RegisterRoutedEvent("DragInitiated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(StartDragEvent));

		/// <summary>
		/// Raised from OnPreviewMouseMove on each qualifying move while moves are tracked; that
		/// handler does not unsubscribe.
		/// </summary>
		public static readonly RoutedEvent PreviewDragInitiatedEvent =
			EventManager.RegisterRoutedEvent("PreviewDragInitiated", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(StartDragEvent));

		/// <summary>
		/// When true on the element under the mouse, or on an ancestor below the element,
		/// CanStartDrag refuses the drag.
		/// </summary>
		public static readonly DependencyProperty IsBlockedProperty = DependencyProperty.RegisterAttached("IsBlocked", typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false));

		/// <summary>
		/// Guards SubscribeToMouseMove and UnsubscribeFromMouseMove so the move handlers are
		/// attached at most once per element.
		/// </summary>
		public static readonly DependencyProperty SubscribedToMouseMoveProperty = DependencyProperty.RegisterAttached("SubscribedToMouseMove", typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false));

		public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(StartDragEvent),
			new PropertyMetadata(false, OnEnabledChanged));

		/// <summary>
		/// Read when the button handlers are attached, so it should be set before the element
		/// loads.
		/// </summary>
		public static readonly DependencyProperty DragByRightMouseProperty = DependencyProperty.RegisterAttached("DragByRightMouse", typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false));

		/// <summary>
		/// Taken with GetPosition(null) in every handler, so start and current positions use the
		/// same reference.
		/// </summary>
		private static Point startPosition = new Point(0, 0);

		/// <summary>
		/// Set by a left preview press and cleared on left release; a left drag needs it.
		/// </summary>
		private static bool dragStarted = false;
		private static bool rightButtonClicked = false;

		public static void AddDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
		{
			var uie = d as UIElement;
			if (uie != null)
			{
				uie.AddHandler(DragInitiatedEvent, handler);
			}
		}

		public static void AddPreviewDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
		{
			var uie = d as UIElement;
			if (uie != null)
			{
				uie.AddHandler(PreviewDragInitiatedEvent, handler);
			}
		}

		public static bool GetIsBlocked(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsBlockedProperty);
		}

		public static void SetIsBlocked(DependencyObject obj, bool value)
		{
			obj.SetValue(IsBlockedProperty, value);
		}

		public static bool GetSubscribedToMouseMove(DependencyObject obj)
		{
			return (bool)obj.GetValue(SubscribedToMouseMoveProperty);
		}

		public static void SetSubscribedToMouseMove(DependencyObject obj, bool value)
		{
			obj.SetValue(SubscribedToMouseMoveProperty, value);
		}

		public static void RemoveDragInitiatedrHandler(DependencyObject d, RoutedEventHandler handler)
		{
			var uie = d as UIElement;
			if (uie != null)
			{
				uie.RemoveHandler(DragInitiatedEvent, handler);
			}
		}

		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}

		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		public static bool GetDragByRightMouse(DependencyObject obj)
		{
			return (bool)obj.GetValue(DragByRightMouseProperty);
		}

		public static void SetDragByRightMouse(DependencyObject obj, bool value)
		{
			obj.SetValue(DragByRightMouseProperty, value);
		}

		private static void OnEnabledChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
		{
			FrameworkElement el;
			if ((el = a as FrameworkElement) != null)
			{
				// Both button sets are removed because either may have been attached.
				if (!(bool)b.NewValue)
				{
					el.MouseRightButtonDown -= OnMouseRightButtonDown;
					el.PreviewMouseRightButtonDown -= OnPreviewMouseRightButtonDown;
					el.PreviewMouseRightButtonUp -= OnPreviewMouseRightButtonUp;
					el.MouseLeftButtonDown -= OnMouseLeftButtonDown;
					el.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
					el.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
					UnsubscribeFromMouseMove(el);
					return;
				}
				// This delegate stays subscribed to Loaded and runs on every load, so it rechecks
				// Enabled first.
				RoutedEventHandler attach = delegate (object s, RoutedEventArgs e1)
				{
					if (!GetEnabled(el))
					{
						return;
					}
					if (GetDragByRightMouse(el))
					{
						el.MouseRightButtonDown += OnMouseRightButtonDown;
						el.PreviewMouseRightButtonDown += OnPreviewMouseRightButtonDown;
						el.PreviewMouseRightButtonUp += OnPreviewMouseRightButtonUp;
					}
					else
					{
						el.MouseLeftButtonDown += OnMouseLeftButtonDown;
						el.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
						el.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
					}
				};
				el.Loaded += attach;
				// An element that is already loaded gets no new Loaded event, so the handlers are
				// attached now.
				if (el.IsLoaded)
				{
					attach(el, null);
				}
			}
		}

		private static bool CanStartDrag(object a, MouseEventArgs b)
		{
			Point currentPosition = b.GetPosition(null);
			Vector vector = startPosition - currentPosition;
			// A right drag needs DragByRightMouse, the right button held and a right press seen.
			bool rightDrag = GetDragByRightMouse(a as DependencyObject) && b.RightButton == MouseButtonState.Pressed && rightButtonClicked;
			// Without a right drag, the left button must be held and a left preview press seen.
			if (!rightDrag && (b.LeftButton != MouseButtonState.Pressed || !dragStarted))
			{
				return false;
			}
			// Either axis must pass its minimum: with a minimum of 4, start (100,100) and current
			// (103,100) gives 3 and fails, while (105,100) gives 5 and passes.
			if (!(Math.Abs(vector.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(vector.Y) > SystemParameters.MinimumVerticalDragDistance))
			{
				return false;
			}
			if (GetIsBlocked(b.OriginalSource as DependencyObject))
			{
				return false;
			}
			if (b.OriginalSource != a && b.OriginalSource is UIElement)
			{
				// The predicate matches a blocked element or the element itself; only a blocked
				// match that is not the element cancels the drag.
				UIElement uIElement = (b.OriginalSource as UIElement).FindParent((UIElement x) => GetIsBlocked(x) || Equals(x, a));
				if (uIElement != null && !Equals(uIElement, a) && GetIsBlocked(uIElement))
				{
					return false;
				}
			}
			return true;
		}

		private static void OnPreviewMouseLeftButtonDown(object a, MouseButtonEventArgs b)
		{
			SubscribeToMouseMove(a);
			startPosition = b.GetPosition(null);
			dragStarted = true;
		}

		/// <summary>
		/// Only refreshes the position; dragStarted is set by the preview handler alone.
		/// </summary>
		private static void OnMouseLeftButtonDown(object a, MouseButtonEventArgs b)
		{
			SubscribeToMouseMove(a);
			startPosition = b.GetPosition(null);
		}

		private static void OnPreviewMouseMove(object a, MouseEventArgs b)
		{
			if (CanStartDrag(a, b))
			{
				(a as UIElement).RaiseEvent(new RoutedEventArgs(PreviewDragInitiatedEvent, a));
			}
		}

		private static void OnMouseMove(object a, MouseEventArgs b)
		{
			if (!CanStartDrag(a, b))
			{
				return;
			}
			(a as UIElement).RaiseEvent(new RoutedEventArgs(DragInitiatedEvent, a));
			UnsubscribeFromMouseMove(a);
		}

		private static void OnPreviewMouseLeftButtonUp(object a, MouseButtonEventArgs b)
		{
			// Release ends tracking and resets state, so a later move without a new press cannot
			// start a drag.
			UnsubscribeFromMouseMove(a);
			dragStarted = false;
			startPosition = default(Point);
		}

		private static void OnPreviewMouseRightButtonUp(object a, MouseButtonEventArgs b)
		{
			// Move handlers are only tied to the right button in right-drag mode.
			if (GetDragByRightMouse(a as DependencyObject))
			{
				UnsubscribeFromMouseMove(a);
			}
			rightButtonClicked = false;
			startPosition = default(Point);
		}

		private static void OnPreviewMouseRightButtonDown(object a, MouseButtonEventArgs b)
		{
			if (GetDragByRightMouse(a as DependencyObject))
			{
				SubscribeToMouseMove(a);
			}
			startPosition = b.GetPosition(null);
			rightButtonClicked = true;
		}

		private static void OnMouseRightButtonDown(object a, MouseButtonEventArgs b)
		{
			if (GetDragByRightMouse(a as DependencyObject))
			{
				SubscribeToMouseMove(a);
			}
			startPosition = b.GetPosition(null);
		}

		/// <summary>
		/// Casts directly, so the sender must be a UIElement; the handlers are only attached to
		/// FrameworkElements.
		/// </summary>
		private static void SubscribeToMouseMove(object a)
		{
			UIElement uIElement = (UIElement)a;
			if (GetSubscribedToMouseMove(uIElement))
			{
				return;
			}
			uIElement.MouseMove += OnMouseMove;
			uIElement.PreviewMouseMove += OnPreviewMouseMove;
			SetSubscribedToMouseMove(uIElement, true);
		}

		private static void UnsubscribeFromMouseMove(object a)
		{
			UIElement uIElement = (UIElement)a;
			if (!GetSubscribedToMouseMove(uIElement))
			{
				return;
			}
			uIElement.MouseMove -= OnMouseMove;
			uIElement.PreviewMouseMove -= OnPreviewMouseMove;
			SetSubscribedToMouseMove(uIElement, false);
		}
	}
}
