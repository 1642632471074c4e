using Common;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class FindChildHelper
    {
        /// <summary>
        /// Depth-first search for the first descendant of type T, optionally with a matching name;
        /// the parent itself is never tested.
        /// </summary>
        public static T? FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            //
            // Confirm parent and childName are valid. 
            //
            if (parent == null)
                return null;

            T? foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                //
                // If the child is not of the request child type child
                //
                var childType = child as T;
                // Children not of type T, and a T whose name does not match, are searched further.
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    //
                    // If the child is found, break so we do not overwrite the found child. 
                    //
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    //
                    // If the child's name is set for search
                    //
                    if (child is FrameworkElement frameworkElement)
                    {
                        // if the child's name is of the request name
                        if (frameworkElement.Name == childName)
                        {
                            // name found, 
                            foundChild = (T)child;
                            break;
                        }
                    }

                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Unlike the generic version, this checks the parent itself and applies templates first,
        /// so templated children exist before the visual tree is walked.
        /// </summary>
        public static DependencyObject? FindChild(DependencyObject parent, string name)
        {
            if (parent == null)
            {
                return null;
            }

            // An empty name returns null rather than matching the first element.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (parent is FrameworkElement && (parent as FrameworkElement).Name == name)
            {
                return parent;
            }

            DependencyObject? tmp = null;

            if (parent is FrameworkElement)
            {
                (parent as FrameworkElement).ApplyTemplate();
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                tmp = FindChild(VisualTreeHelper.GetChild(parent, i), name);
                if (tmp != null)
                {
                    return tmp;
                }
            }

            return null;
        }
    }
}
