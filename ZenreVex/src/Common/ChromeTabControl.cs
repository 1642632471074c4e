/*
 * A tab control that reorders its tabs by moving an entry within its bound items source, so the
 * tab order follows that list.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using MaterialDalronexDesign;

namespace ZenreVex.Common
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public class ChromeTabControl : MaterialTabControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveTab(int fromIndex, int toIndex)
        {
            if (Items.Count == 0)
            {
                return;
            }

            if (fromIndex == toIndex)
            {
                return;
            }

            // Only a source that implements IList is reordered. Removing the item first shifts
            // later items down, so toIndex counts positions after the removal: moving index 0 to 2
            // in [A, B, C] gives [B, C, A].
            if (this.ItemsSource is System.Collections.IList items)
            {
                var temp = items[fromIndex];
                items.RemoveAt(fromIndex);
                items.Insert(toIndex, temp);
            }
        }
    }
}
