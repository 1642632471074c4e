/*
 * Finds what lies directly under the mouse, either as the raw element or as the nearest UIElement
 * reached through content-element parents.
 */
using Common;

using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class HitTestHelper
    {
        public static DependencyObject? GetDependencyObjectUnderMouse()
        {
            return Mouse.DirectlyOver as DependencyObject;
        }

        public static UIElement? GetElementUnderMouse()
        {
            return FindParentUiElement(Mouse.DirectlyOver);
        }

        /// <summary>
        /// Content elements are not UIElements, so their Parent chain is followed; null or any
        /// other type yields null.
        /// </summary>
        public static UIElement? FindParentUiElement(object? element)
        {
            if (element is UIElement)
            {
                return (UIElement)element;
            }

            if (element is FrameworkContentElement)
            {
                return FindParentUiElement((element as FrameworkContentElement).Parent);
            }

            return null;
        }
    }
}
