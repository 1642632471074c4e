/*
 * Routed event data carrying a drawn element and the element containing it.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public class DrawnElementEventArgs : RoutedEventArgs 
    {
        public FrameworkElement DrawnElementsContainer;
        public object DrawnElement;
    }
}
