using System;
using System.Windows;
using System.Windows.Media;

namespace Common
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor that matches, walking up the visual tree (the logical tree where an
        /// element has no visual parent); the element itself is not tested. Null when none matches.
        /// </summary>
        public static UIElement FindParent(this UIElement element, Func<UIElement, bool> predicate)
        {
            DependencyObject current = GetParent(element);
            while (current != null)
            {
                if (current is UIElement uiElement && predicate(uiElement))
                    return uiElement;

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// The nearest ancestor of type T; null when there is none.
        /// </summary>
        public static T FindParent<T>(this UIElement element) where T : UIElement
        {
            return (T)element.FindParent(x => x is T);
        }

        /// <summary>
        /// The nearest ancestor of type T walking up the logical tree only; null when there is
        /// none.
        /// </summary>
        public static T FindParentLogical<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject current = LogicalTreeHelper.GetParent(element);
            while (current != null && !(current is T))
                current = LogicalTreeHelper.GetParent(current);

            return (T)current;
        }

                private static DependencyObject GetParent(DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
