using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ItemsControlWithMovingElements
{
    public static class ItemsControlExentensions
    {
        /// <summary>
        /// True on the items control while one of its items is being moved.
        /// </summary>
        public static readonly DependencyProperty IsMovingItemProperty =
            DependencyProperty.RegisterAttached("IsMovingItem", typeof(bool), typeof(ItemsControlExentensions), new PropertyMetadata(false));

        public static bool GetIsMovingItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMovingItemProperty);
        }

        public static void SetIsMovingItem(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMovingItemProperty, value);
        }

        /// <summary>
        /// Moves the item at fromIndex to toIndex in the bound list (or in Items when nothing is
        /// bound), keeps it selected and sends the selection marker to the item's final slot.
        /// </summary>
        public static void MoveItem(this ItemsControl itemsControl, int fromIndex, int toIndex, Rect finalSlotBounds)
        {
            if (fromIndex == toIndex)
                return;

            SetIsMovingItem(itemsControl, true);
            var list = itemsControl.ItemsSource as IList ?? itemsControl.Items;
            var item = list[fromIndex];
            list.RemoveAt(fromIndex);
            list.Insert(toIndex, item);

            if (itemsControl is Selector selector)
                selector.SelectedItem = item;
            (itemsControl as IMaterialItemsControl)?.AnimateSelectionMarker(finalSlotBounds);
            SetIsMovingItem(itemsControl, false);
        }
    }
}
