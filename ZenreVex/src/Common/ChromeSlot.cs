/*
 * Holds one element's layout state: its current and starting rectangles, its current and starting
 * indexes and a flag for the slot that began a drag. The margin it derives moves the element from
 * its starting place to Bounds without changing its size.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ChromeSlot
    {
        public Point BoundsCenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The centre is the middle of Bounds; for example, Bounds at (10, 20) that are 100
                // wide and 40 high give (60, 40).
                return new Point(this.Bounds.X + (this.Bounds.Width/2),
                    this.Bounds.Y + (this.Bounds.Height/2));
            }
        }

        public Rect Bounds;

        public Rect InitialBounds;

        public int InitialIndex;

        public int CurrentIndex;

        public bool IsDragInitiatorSlot;

        public FrameworkElement Item;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Thickness GetMarginFromInitialBounds()
        {
            // The right and bottom values cancel the left and top ones, so the size is kept: X
            // moving from 100 to 150 gives a margin of (50, 0, -50, 0), which shifts the element
            // right by 50.
            return new Thickness(
            // left top right bottom
                this.Bounds.X - this.InitialBounds.X,
                this.Bounds.Y - this.InitialBounds.Y,
                -(this.Bounds.X - this.InitialBounds.X),
                -(this.Bounds.Y - this.InitialBounds.Y)
                );
        }

    }
}
