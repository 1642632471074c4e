/*
 * Wraps one element given to its constructor and forwards preview mouse-down handler wiring and
 * routed event raising to it. Each constructor rejects null and sets only its own field, so
 * exactly one field is non-null; every method tests the UIElement field first and otherwise uses
 * the content one.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Common.Infrastracture
{
    /// <summary>
    /// One face for a UIElement or a ContentElement, the two element kinds that take mouse
    /// handlers and raise routed events.
    /// </summary>
    public class UIContentElementAdapter
    {
        private readonly UIElement uiElement;
        private readonly ContentElement contentElement;

        public UIContentElementAdapter(UIElement element)
        {
            uiElement = element ?? throw new ArgumentNullException(nameof(element));
        }

        public UIContentElementAdapter(ContentElement element)
        {
            contentElement = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// The cast gives both operands of ?? a common type, DependencyObject.
        /// </summary>
        public DependencyObject Element => (DependencyObject)uiElement ?? contentElement;

        public void AddPreviewMouseDown(MouseButtonEventHandler handler)
        {
            if (uiElement != null)
                uiElement.PreviewMouseDown += handler;
            else
                contentElement.PreviewMouseDown += handler;
        }

        /// <summary>
        /// Detaches a handler added by AddPreviewMouseDown from the same wrapped element.
        /// </summary>
        public void RemovePreviewMouseDown(MouseButtonEventHandler handler)
        {
            if (uiElement != null)
                uiElement.PreviewMouseDown -= handler;
            else
                contentElement.PreviewMouseDown -= handler;
        }

        public void RaiseEvent(RoutedEventArgs e)
        {
            if (uiElement != null)
                uiElement.RaiseEvent(e);
            else
                contentElement.RaiseEvent(e);
        }
    }
}
