/*
 * Returns the first FrameworkElement child, in collection order, that meets the predicate. The
 * predicate is never called for other children, and null comes back when nothing matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.Extensions
{
    public static class UIElementCollectionExtensions
    {
        public static FrameworkElement FirstFrameworkElementOrDefault(this UIElementCollection coll, Func<FrameworkElement, bool> predicate)
        {
            foreach (var child in coll)
            {
                if (child is FrameworkElement && predicate((FrameworkElement) child))
                {
                    return ((FrameworkElement) child);
                }
            }

            return null;
        }
    }
}
