/*
 * A UI element collection that raises events around its changes. ItemAdded fires after Add, and
 * ItemRemoved fires after Remove or RemoveAt. PreviewItemRemoved fires only from RemoveAt, while
 * the element is still present. Each event passes the element concerned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ObservableUIElementCollection : UIElementCollection
    {
        public event Action<UIElement> ItemAdded;

        public event Action<UIElement> PreviewItemRemoved;

        public event Action<UIElement> ItemRemoved;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableUIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
            : base(visualParent, logicalParent)
        {            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Add(UIElement element)
        {
            // The event fires after the base add, so handlers see the element already in the
            // collection; the base result is returned unchanged.
            int result = base.Add(element);
            if (this.ItemAdded != null)
            {
                this.ItemAdded(element);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Remove(UIElement element)
        {
            // Remove raises no preview event, only ItemRemoved after the base removal.
            base.Remove(element);
            if (this.ItemRemoved != null)
            {
                this.ItemRemoved(element);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveAt(int index)
        {
            // The element is read before removal, because afterwards the index no longer refers to
            // it. An index out of range fails here, before any event fires.
            var target = this[index];

            if (this.PreviewItemRemoved != null)
            {
                this.PreviewItemRemoved(target);
            }

            base.RemoveAt(index);

            if (this.ItemRemoved != null)
            {
                this.ItemRemoved(target);
            }
        }
    }
}
