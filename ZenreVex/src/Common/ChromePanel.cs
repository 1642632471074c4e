/*
 * Arranges its children either stacked vertically or in horizontal rows that wrap, and lets the
 * user drag a child along the orientation axis to reorder it among its siblings. Measuring stores
 * the row count, visible count and tallest item height in fields that the horizontal arrange pass
 * then reads, so arrange depends on the measure before it. The horizontal arrange rebalances row
 * breaks so leftover width is spread across rows, and places the row holding the selected item at
 * the bottom. A drag starts from a child's drag-initiated event and follows preview mouse moves by
 * offsetting the child's margin, while crossed siblings are animated into its old place. It ends
 * on button release with a drop animation followed by a call to MoveItem on the enclosing
 * ItemsControl, and no new drag can begin until that animation has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using MaterialDalronexDesign;
using ItemsControlWithMovingElements;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Drag state lives in instance fields, so only one drag is tracked at a time.
    /// </summary>
    public class ChromePanel : Panel
    {
        //private members
        List<ChromeSlot> slots;
        /// <summary>
        /// Child being dragged; set in StartDragging and still used after release until the drop
        /// animation's completion handler has run.
        /// </summary>
        FrameworkElement draggedItem;
        /// <summary>
        /// Pointer position in panel coordinates when the drag began; the drag margin is the
        /// current pointer position minus this point.
        /// </summary>
        Point startingPoint;
        /// <summary>
        /// The starting point translated into the dragged item's own coordinates, i.e. where inside
        /// the item it was grabbed; subtracting it from the pointer gives the item's would-be left
        /// or top edge.
        /// </summary>
        Point newMarginStartingPoint;
        /// <summary>
        /// Last pointer position that passed the edge checks in ProcessDragging; each move's step
        /// is measured from it.
        /// </summary>
        Point newLocation;
        /// <summary>
        /// True from StartDragging until FinishDragging begins.
        /// </summary>
        bool isDragging;
        /// <summary>
        /// Set on release and cleared only when the drop animation completes, so OnDragInitiated
        /// ignores new drags while the item is still settling.
        /// </summary>
        bool fixCanvasLocationRightAfterDragging;

        /// <summary>
        /// Number of rows found by the last horizontal measure; 1 after a vertical measure.
        /// </summary>
        private int rows;
        /// <summary>
        /// Count of non-collapsed children at the last measure; it sets the length of the width
        /// array used by arrange, so it must match the children arrange walks.
        /// </summary>
        private int visibleCount;
        /// <summary>
        /// Height of the tallest visible child in the last horizontal measure; every row is given
        /// this height. Stays 0 after a vertical measure.
        /// </summary>
        private double maxHeight;

        /// <summary>
        /// Controls the ChromePanel orientation
        /// </summary>
        public static readonly DependencyProperty OrientationProperty
            = DependencyProperty.Register("Orientation", typeof(Orientation),
                typeof(ChromePanel), new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// Gets or sets the orientation of the ChromePanel
        /// </summary>
        public Orientation Orientation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Orientation)GetValue(OrientationProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(OrientationProperty, value); }
        }


        /// <summary>
        /// Invoked when an unhandled visual child is added
        /// or removed from the visual tree
        /// </summary>
        /// <param name="visualAdded">UIElement that is added to the visual tree
        /// or null when not used</param>
        /// <param name="visualRemoved">UIElement that was removed from the
        /// visual tree or null when not used</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded,
            DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            // Only additions are handled: each new visual child is enabled for StartDragEvent and
            // its drag-initiated event is routed to OnDragInitiated.
            if (visualAdded != null)
            {
                StartDragEvent.SetEnabled(visualAdded, true);
                StartDragEvent.AddDragInitiatedHandler(visualAdded, OnDragInitiated);
            }
        }

        #region Event handlers

        /// <summary>
        ///     Called before the MouseLeftButtonUp event
        ///     occurs.
        /// </summary>
        /// <param name="e">
        ///     The event data for a System.Windows.Input.Mouse
        ///     Button event
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // While the dragged item holds mouse capture, the tunnelling preview event still
            // passes through this panel, so the release is seen here.
            if (!isDragging)
            {
                return;
            }
            FinishDragging();
        }

        /// <summary>
        ///     Called before the MouseMove event
        ///     occurs.
        /// </summary>
        /// <param name="e">
        /// The event data for a System.Windows.Input.MouseEvent
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            // Pointer is converted to panel coordinates; ProcessDragging ignores it when no drag
            // is active.
            ProcessDragging(e.GetPosition(this));
        }

        /// <summary>
        /// Called when drag is started by slot
        /// </summary>
        /// <param name="sender">Slot</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDragInitiated(object sender, RoutedEventArgs e)
        {
            // New drags are refused both during a drag and while the drop animation of the
            // previous one is running.
            if (!isDragging && !fixCanvasLocationRightAfterDragging)
            {
                // The current pointer position, not the position of the original press, becomes
                // the drag origin; sender is used as the dragged element.
                StartDragging(Mouse.GetPosition(this), sender as FrameworkElement);
            }
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Prepares panel for dragging
        /// </summary>
        /// <param name="location">Mouse position at start of dragging</param>
        /// <param name="source">Dragged item</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void StartDragging(Point location, FrameworkElement source)
        {
            draggedItem = source;
            // The slot snapshot is taken before any margin changes, so each slot's initial bounds
            // are its laid-out position.
            slots = GetSlots(draggedItem);
            // Capturing the mouse keeps move and release events coming even when the pointer
            // leaves the item or the panel.
            draggedItem.CaptureMouse();
            // Raised ZIndex keeps the moving item drawn above the siblings it passes over; it is
            // set back to 0 when the drop animation ends.
            Panel.SetZIndex(draggedItem, 250);
            startingPoint = location;
            // Example: an item laid out at X=100 and pressed at X=130 in panel coordinates gives
            // X=30 here.
            newMarginStartingPoint = this.TranslatePoint(startingPoint, draggedItem);
            newLocation = startingPoint;
            isDragging = true;
        }

        /// <summary>
        /// Performs all operations when the dragging is finished
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FinishDragging()
        {
            if (!isDragging)
            {
                return;
            }
            // The flag is raised before isDragging is cleared, so there is no moment in which
            // OnDragInitiated would accept a new drag.
            fixCanvasLocationRightAfterDragging = true;
            isDragging = false;
            this.draggedItem.ReleaseMouseCapture();

            // GetSlots flags exactly one slot as initiator; its Bounds and CurrentIndex now
            // reflect every swap made during the drag.
            var draggedSlot = this.slots.First(x => x.IsDragInitiatorSlot);
            // Runs once the dragged item reaches its target: the order change is committed to the
            // ItemsControl and the temporary offsets are removed.
            EventHandler onAnimationCompleted = delegate
            {
                Panel.SetZIndex(draggedItem, 0);
                // MoveItem receives the original and final index of the dragged item plus its
                // target bounds; ParentItemsControl is looked up anew by walking the visual tree.
                this.ParentItemsControl.MoveItem(draggedSlot.InitialIndex, draggedSlot.CurrentIndex, draggedSlot.Bounds);

                // Every child's margin, not just those that moved, is reset to zero so no drag or
                // shift offset stays in layout.
                foreach (FrameworkElement item in this.Children)
                {
                    item.Margin = new Thickness();
                }

                // Cleared last, after the move is committed, so the next drag starts from the new
                // order.
                this.fixCanvasLocationRightAfterDragging = false;
            };
            // Animates the dragged item from its pointer-following offset to the margin its target
            // slot implies.
            AnimateMargin(this.draggedItem, draggedSlot.GetMarginFromInitialBounds(), onAnimationCompleted);
        }

        /// <summary>
        /// Processes Drag operation
        /// </summary>
        /// <param name="newPosition">Current mouse position</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ProcessDragging(Point newPosition)
        {
            if (!isDragging)
            {
                return;
            }

            // If the left button is no longer pressed, FinishDragging ends the drag from here as
            // well.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                FinishDragging();
            }

            // Step since the last accepted move; its sign picks the direction of the sibling scan
            // and which edge is tested.
            double newHorizontalPosition = newPosition.X - newLocation.X;
            double newVerticalPosition = newPosition.Y - newLocation.Y;
            // Bounds include the current margin, so these are the item's on-screen edges before
            // this move is applied.
            var draggedItemBounds = GetBounds(draggedItem);

            var newMargin = new Thickness();

            if (Orientation == Orientation.Horizontal)
            {
                // Left margin +d and right margin -d shift the item by d without changing its
                // width; d is measured from the drag origin, not from the last move.
                newMargin = new Thickness(newPosition.X - startingPoint.X, 0, startingPoint.X - newPosition.X, 0);

                // The item's left edge would be pointer X minus grab offset; example: grab offset
                // 30 and pointer at 25 give -5, so the move is dropped and neither margin nor
                // newLocation changes.
                if (newPosition.X - newMarginStartingPoint.X <= 0)
                {
                    return;
                }

                // Same rule for the right edge: left edge plus the item's width must stay below
                // the panel's width.
                if (newPosition.X + draggedItem.ActualWidth - newMarginStartingPoint.X >= this.ActualWidth)
                {
                    return;
                }

                var draggedItemRight = draggedItemBounds.TopRight.X;
                var draggedItemLeft = draggedItemBounds.X;

                // Non-dragged slots are scanned front to back when moving right and back to front
                // when moving left, so each crossed slot sits next to the dragged slot when
                // handled; e.g. dragging A right over B and C in one step turns [A,B,C] into
                // [B,A,C], then [B,C,A].
                foreach
                (
                    var slot in
                    newHorizontalPosition > 0
                        ? slots.Where(x => !x.IsDragInitiatorSlot).ToList()
                        : slots.Where(x => !x.IsDragInitiatorSlot).Reverse().ToList()
                )
                {
                    if (newHorizontalPosition > 0)
                    {
                        // A slot is passed when its center lies between the item's right edge
                        // before the move (exclusive) and after it (inclusive); example: right
                        // edge 200, step 15 and center 210 qualify.
                        if (draggedItemRight < slot.BoundsCenter.X && slot.BoundsCenter.X <= draggedItemRight + newHorizontalPosition)
                        {
                            // A sibling passed while moving right moves one position earlier, into
                            // the dragged item's place.
                            DecreaseSlotIndex(slot);
                        }
                    }
                    else if (draggedItemLeft + newHorizontalPosition <= slot.BoundsCenter.X && slot.BoundsCenter.X < draggedItemLeft)
                    {
                        // A sibling passed while moving left moves one position later.
                        IncreaseSlotIndex(slot);
                    }
                }
            }
            else if (Orientation == Orientation.Vertical)
            {
                // Vertical counterpart: top margin +d and bottom margin -d move the item by d
                // without changing its height.
                newMargin = new Thickness(0, newPosition.Y - startingPoint.Y, 0, startingPoint.Y - newPosition.Y);

                // The would-be top edge must stay above 0 and the bottom edge below the panel's
                // height, otherwise the move is dropped.
                if (newPosition.Y - newMarginStartingPoint.Y <= 0)
                {
                    return;
                }

                if (newPosition.Y + draggedItem.ActualHeight - newMarginStartingPoint.Y >= this.ActualHeight)
                {
                    return;
                }

                var draggedItemTop = draggedItemBounds.Y;
                var draggedItemBottom = draggedItemBounds.BottomRight.Y;

                // Same scan order rule as the horizontal case, along Y.
                foreach
                (
                    var slot in
                    newVerticalPosition > 0
                        ? slots.Where(x => !x.IsDragInitiatorSlot).ToList()
                        : slots.Where(x => !x.IsDragInitiatorSlot).Reverse().ToList()
                )
                {
                    if (newVerticalPosition > 0)
                    {
                        // The bottom edge is tested when moving down; the else branch tests the
                        // top edge when moving up.
                        if (draggedItemBottom < slot.BoundsCenter.Y && slot.BoundsCenter.Y <= draggedItemBottom + newVerticalPosition)
                        {
                            DecreaseSlotYIndex(slot);
                        }
                    }
                    else if (draggedItemTop + newVerticalPosition <= slot.BoundsCenter.Y && slot.BoundsCenter.Y < draggedItemTop)
                    {
                        IncreaseSlotYIndex(slot);
                    }
                }
            }

            // Margin and newLocation are updated only after the edge checks pass, so after a
            // rejected move the next step is measured from the last accepted position.
            this.draggedItem.Margin = newMargin;
            newLocation = newPosition;
        }

        /// <summary>
        /// Returns list of slots
        /// </summary>
        /// <param name="initiator">Drag initiator element</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<ChromeSlot> GetSlots(FrameworkElement initiator)
        {
            // One slot per child in Children order; index and bounds start equal to their initial
            // values, and only the child equal to the initiator is flagged.
            var gridSlots = new List<ChromeSlot>();
            int i = 0;
            foreach (FrameworkElement slot in this.Children)
            {
                gridSlots.Add(new ChromeSlot
                {
                    InitialIndex = i,
                    CurrentIndex = i,
                    Bounds = this.GetBounds(slot),
                    InitialBounds = this.GetBounds(slot),
                    IsDragInitiatorSlot = object.Equals(slot, initiator),
                    Item = slot
                });
                i++;
            }

            return gridSlots;
        }

        /// <summary>
        /// Moves slot one place later in both CurrentIndex and list order by swapping it with the
        /// following list entry, which takes slot's old X while slot is placed right after it. Only
        /// slot is animated; when called from ProcessDragging the other entry is the dragged slot,
        /// which follows the pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IncreaseSlotIndex(ChromeSlot slot)
        {
            int smallerSlotIndex;
            ChromeSlot smallerSlot;

            slot.CurrentIndex++;
            smallerSlotIndex = slots.IndexOf(slot) + 1;

            smallerSlot = slots[smallerSlotIndex];
            smallerSlot.CurrentIndex--;

            slots.Remove(slot);
            slots.Insert(smallerSlotIndex, slot);

            // Example: slot at X=0 with the following slot 120 wide: the following slot moves to
            // X=0 and slot to X=120.
            var newXBound = slot.Bounds.X;

            smallerSlot.Bounds = new Rect
                (
                    x: newXBound,
                    y: smallerSlot.Bounds.Y,
                    width: smallerSlot.Bounds.Width,
                    height: smallerSlot.Bounds.Height
                );

            slot.Bounds = new Rect
                (
                    x: newXBound + smallerSlot.Bounds.Width,
                    y: slot.Bounds.Y,
                    width: slot.Bounds.Width,
                    height: slot.Bounds.Height
                );

            AnimateMargin(slot.Item, slot.GetMarginFromInitialBounds());

            return;
        }

        /// <summary>
        /// Mirror of IncreaseSlotIndex: slot swaps with the entry before it in the list, taking
        /// that entry's X, and the earlier entry is pushed right by slot's width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DecreaseSlotIndex(ChromeSlot slot)
        {
            int biggerSlotIndex;
            ChromeSlot biggerSlot;

            // The list is kept in current visual order, so the preceding entry is the neighbour on
            // the left.
            biggerSlotIndex = slots.IndexOf(slot) - 1;
            biggerSlot = slots[biggerSlotIndex];

            biggerSlot.CurrentIndex++;
            slot.CurrentIndex--;

            slots.Remove(slot);
            slots.Insert(biggerSlotIndex, slot);

            var newXBound = biggerSlot.Bounds.X;

            // Example: previous slot at X=100 and slot 80 wide: slot moves to X=100 and the
            // previous one to X=180.
            biggerSlot.Bounds = new Rect
                (
                    x: newXBound + slot.Bounds.Width,
                    y: biggerSlot.Bounds.Y,
                    width: biggerSlot.Bounds.Width,
                    height: biggerSlot.Bounds.Height
                );

            slot.Bounds = new Rect
                (
                    x: newXBound,
                    y: slot.Bounds.Y,
                    width: slot.Bounds.Width,
                    height: slot.Bounds.Height
                );

            // Slot is animated toward the margin that GetMarginFromInitialBounds gives for its
            // updated Bounds.
            AnimateMargin(slot.Item, slot.GetMarginFromInitialBounds());

            return;
        }

        /// <summary>
        /// Y-axis form of IncreaseSlotIndex: the following list entry takes slot's Y, and slot is
        /// placed below it by that entry's height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IncreaseSlotYIndex(ChromeSlot slot)
        {
            int smallerSlotYIndex;
            ChromeSlot smallerSlotY;

            slot.CurrentIndex++;
            smallerSlotYIndex = slots.IndexOf(slot) + 1;

            smallerSlotY = slots[smallerSlotYIndex];
            smallerSlotY.CurrentIndex--;

            slots.Remove(slot);
            slots.Insert(smallerSlotYIndex, slot);

            var newYBound = slot.Bounds.Y;

            smallerSlotY.Bounds = new Rect
                (
                    x: smallerSlotY.Bounds.X,
                    y: newYBound,
                    width: smallerSlotY.Bounds.Width,
                    height: smallerSlotY.Bounds.Height
                );

            slot.Bounds = new Rect
                (
                    x: slot.Bounds.X,
                    y: newYBound + smallerSlotY.Bounds.Height,
                    width: slot.Bounds.Width,
                    height: slot.Bounds.Height
                );

            AnimateMargin(slot.Item, slot.GetMarginFromInitialBounds());
            return;
        }

        /// <summary>
        /// Y-axis form of DecreaseSlotIndex: slot takes the preceding entry's Y and that entry
        /// moves down by slot's height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DecreaseSlotYIndex(ChromeSlot slot)
        {
            int biggerSlotIndex;
            ChromeSlot biggerSlot;

            slot.CurrentIndex--;
            biggerSlotIndex = slots.IndexOf(slot) - 1;

            biggerSlot = slots[biggerSlotIndex];
            biggerSlot.CurrentIndex++;

            slots.Remove(slot);
            slots.Insert(biggerSlotIndex, slot);

            var newYBound = biggerSlot.Bounds.Y;

            biggerSlot.Bounds = new Rect
                (
                    x: biggerSlot.Bounds.X,
                    y: newYBound + slot.Bounds.Height,
                    width: biggerSlot.Bounds.Width,
                    height: biggerSlot.Bounds.Height
                );

            slot.Bounds = new Rect
                (
                    x: slot.Bounds.X,
                    y: newYBound,
                    width: slot.Bounds.Width,
                    height: slot.Bounds.Height
                );

            AnimateMargin(slot.Item, slot.GetMarginFromInitialBounds());
            return;
        }

        /// <summary>
        /// Returns first ancestor that is a child of the ChromePanel.
        /// </summary>
        /// <param name="e">Event args</param>
        /// <returns>The first ancestor that is a child of the ChromePanel</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        FrameworkElement FindAncestor(MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the event's original source until reaching a direct
            // child of this panel; returns null if the walk ends without one or the child found is
            // not a FrameworkElement.
            DependencyObject ancestor = e.OriginalSource as DependencyObject;
            while (ancestor != null)
            {
                if (Children.Contains(ancestor as UIElement))
                {
                    break;
                }
                ancestor = VisualTreeHelper.GetParent(ancestor);
            }
            return ancestor as FrameworkElement;
        }

        /// <summary>
        /// Gets the bounds of a child in ChromePanel local coordinates
        /// </summary>
        /// <param name="child">Child to get bounds.</param>
        /// <returns>Bounds of the child</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Rect GetBounds(FrameworkElement child)
        {
            // The layout slot is the rectangle arrange assigned; adding the left and top margin
            // gives the position including any drag or animation offset, while width and height
            // stay those of the slot.
            var rect = LayoutInformation.GetLayoutSlot(child);
            return new Rect(rect.Left + child.Margin.Left, rect.Top + child.Margin.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// Animates the margin of an item
        /// </summary>
        /// <param name="item">Item to animate</param>
        /// <param name="newMargin">New margin value</param>
        /// <returns>The started animation</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        AnimationTimeline AnimateMargin(FrameworkElement item, Thickness newMargin, EventHandler onCompleted = null)
        {
            // 250 ms exponential ease-in-out from the current margin to newMargin.
            var animation = new ThicknessAnimation
                (
                    toValue: newMargin,
                    duration: TimeSpan.FromMilliseconds(250)
                );
            // With FillBehavior.Stop the animated value is dropped once the animation ends, which
            // is why the delegate below writes newMargin as the local value.
            animation.FillBehavior = FillBehavior.Stop;
            animation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut };

            item.Animate(MarginProperty, animation, delegate
            {
                item.Margin = newMargin;
                // onCompleted receives the animated item as sender.
                onCompleted?.Invoke(item, EventArgs.Empty);
            });

            return animation;
        }

        #endregion

        /// <summary>
        /// Parent ItemsControl control that contains every slot
        /// </summary>
        protected virtual ItemsControl ParentItemsControl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The search starts at the panel itself and follows visual parents to the first
                // ItemsControl; null if none is found.
                DependencyObject ancestor = this;
                while (ancestor != null)
                {
                    if (ancestor is ItemsControl)
                    {
                        break;
                    }
                    ancestor = VisualTreeHelper.GetParent(ancestor);
                }
                return ancestor as ItemsControl;
            }
        }

        #region Layout Overrides

        /// <summary>
        /// Called to measure a control
        /// </summary>
        /// <param name="constraint">Maximum allowed size</param>
        /// <returns>Desired size of the control</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Size MeasureOverride(Size constraint)
        {
            // Measure resets the shared fields that arrange will read.
            Size size = new Size();
            rows = 1;
            visibleCount = 0;
            maxHeight = 0;

            if (Orientation == Orientation.Horizontal)
            {
                int row = 0;
                double width = 0;
                double maxWidth = 0;

                // Horizontal: items are placed greedily left to right and wrap to a new row when
                // the next one would exceed the constraint width.
                foreach (UIElement item in InternalChildren)
                {
                    if (item.Visibility == Visibility.Collapsed)
                    {
                        continue;
                    }
                    visibleCount++;

                    // Children are measured against the full constraint, and the size used for
                    // rows excludes their margins.
                    item.Measure(constraint);
                    Size itemDesiredSize = GetItemDesiredSize(item);
                    if (maxHeight < itemDesiredSize.Height)
                    {
                        maxHeight = itemDesiredSize.Height;
                    }

                    // A row always takes at least one item, so an item wider than the constraint
                    // still gets a row of its own; example: constraint 300 and widths 120,120,120
                    // give rows of 240 and 120.
                    if (width + itemDesiredSize.Width > constraint.Width && row > 0)
                    {
                        if (maxWidth < width)
                        {
                            maxWidth = width;
                        }

                        // The current item starts the new row; row counts the items in the current
                        // row.
                        width = itemDesiredSize.Width;
                        row = 1;
                        rows++;
                    }
                    else
                    {
                        width += itemDesiredSize.Width;
                        row++;
                    }
                }

                if (maxWidth < width)
                {
                    maxWidth = width;
                }

                // Every row is as tall as the tallest item, so the example's two rows give twice
                // that height.
                size.Height = maxHeight * rows;
                // size.Width is still 0 here, so the result is the widest row when it is narrower
                // than the constraint and the constraint width otherwise.
                size.Width = double.IsInfinity(size.Width) || double.IsNaN(size.Width)
                    || maxWidth < constraint.Width ? maxWidth : constraint.Width;
            }
            else if (Orientation == Orientation.Vertical)
            {
                // Vertical: width is the widest child and height the sum of child heights; rows
                // stays 1 and maxHeight 0.
                foreach (UIElement item in InternalChildren)
                {
                    if (item.Visibility != Visibility.Collapsed)
                    {
                        visibleCount++;
                        item.Measure(constraint);
                        Size itemDesiredSize = GetItemDesiredSize(item);
                        if (size.Width < itemDesiredSize.Width)
                        {
                            size.Width = itemDesiredSize.Width;
                        }
                        size.Height += itemDesiredSize.Height;
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements 
        /// and determines a size for a <see cref="T:System.Windows.FrameworkElement"></see> derived class.
        /// </summary>
        /// <param name="arrangeSize">The final area within the parent 
        /// that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Returns the full arrange size whatever the children used.
            if (Orientation == Orientation.Horizontal)
            {
                LayoutHorizontalArrange(arrangeSize);
            }
            else
            {
                LayoutVerticalArrange(arrangeSize);
            }
            return arrangeSize;
        }

        /// <summary>
        /// Disables clipping of the panel's children.
        /// </summary>
        /// <param name="layoutSlotSize">The available layout space</param>
        /// <returns>Always null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            //Don't clip
            return null;
        }

        #endregion

        #region ChromePanel arrange row specific

        [MethodImpl(MethodImplOptions.NoInlining)]
        Size GetItemDesiredSize(UIElement item)
        {
            // Desired size minus margins, clamped at 0, so margins set while dragging and
            // animating are not counted as item size.
            var itemMargin = (Thickness)item.GetValue(MarginProperty);

            var desiredSize = new Size();
            desiredSize.Height = Math.Max
                (
                    0.0,
                    item.DesiredSize.Height - itemMargin.Top - itemMargin.Bottom
                );

            desiredSize.Width = Math.Max
                (
                    0.0,
                    item.DesiredSize.Width - itemMargin.Left - itemMargin.Right
                );

            return desiredSize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        double[] GetColumnWidthInputArray()
        {
            // Length comes from the last measure; entries follow the order of visible children.
            double[] widthInput = new double[visibleCount];

            int column = 0;
            foreach (UIElement item in InternalChildren)
            {
                if (item.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                var desiredSize = GetItemDesiredSize(item);
                widthInput[column] = desiredSize.Width;
                column++;
            }

            return widthInput;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LayoutHorizontalArrange(Size finalSize)
        {
            // With a single row the breaks stay empty, widths are the raw desired widths, and no
            // item is stretched.
            bool multipleRows = rows > 1;
            int selectedRow = 0;
            int[] rowBreaks = new int[0];
            Vector newPosition = new Vector();
            double[] calculatedWidth = GetColumnWidthInputArray();

            if (multipleRows)
            {
                // GetRowBreaks also widens calculatedWidth in place, so the widths arranged below
                // include each row's share of leftover space.
                rowBreaks = GetRowBreaks(finalSize.Width, calculatedWidth);
                selectedRow = GetSelectedRow(rowBreaks);
                if (Orientation == Orientation.Horizontal)
                {
                    // The selected row is drawn at the bottom and rows after it wrap to the top.
                    // Example: rows=3 and selected row 1: row 0 starts at Y=h, row 1 at 2h, and
                    // row 2 at Y=0.
                    newPosition.Y = (rows - 1 - selectedRow) * maxHeight;
                }
            }

            int column = 0;
            int row = 0;

            foreach (UIElement item in InternalChildren)
            {
                if (item.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                bool isLastInRow;
                if (!multipleRows)
                {
                    isLastInRow = false;
                }
                else if (row < rowBreaks.Length && rowBreaks[row] == column)
                {
                    isLastInRow = true;
                }
                else
                {
                    // After the last break, the only row end is the final visible item.
                    isLastInRow = column == visibleCount - 1;
                }

                var realSize = new Size(calculatedWidth[column], maxHeight);

                if (isLastInRow)
                {
                    // In multi-row mode the last item of each row stretches to the panel's right
                    // edge, absorbing any width left over.
                    realSize.Width = finalSize.Width - newPosition.X;
                }

                item.Arrange(new Rect(newPosition.X, newPosition.Y, realSize.Width, realSize.Height));
                newPosition.X += realSize.Width;

                if (isLastInRow)
                {
                    if (row == selectedRow && Orientation == Orientation.Horizontal)
                    {
                        // After the selected, bottom row, placement wraps to the top for the
                        // remaining rows.
                        newPosition.Y = 0;
                    }
                    else
                    {
                        newPosition.Y += maxHeight;
                    }
                    newPosition.X = 0;
                    row++;
                }

                column++;
            }
        }

        /// <summary>
        /// Returns the row holding the first visible child whose Selector.IsSelected is true; when
        /// none is selected or there are no breaks, returns the last row in horizontal orientation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int GetSelectedRow(int[] rowBreaks)
        {
            int row = 0;
            int column = 0;

            if (rowBreaks.Length != 0)
            {
                foreach (UIElement item in InternalChildren)
                {
                    if (item.Visibility == Visibility.Collapsed)
                    {
                        continue;
                    }

                    if ((bool)item.GetValue(Selector.IsSelectedProperty))
                    {
                        return row;
                    }

                    // A break value is the column index of the last item in a row, so the row
                    // advances after that item.
                    if (row < rowBreaks.Length && rowBreaks[row] == column)
                    {
                        row++;
                    }
                    column++;
                }
            }

            // Reached only when no selected item was found; rows-1 makes LayoutHorizontalArrange
            // start at Y=0 and keep rows in natural order.
            if (Orientation == Orientation.Horizontal)
            {
                row = rows - 1;
            }
            return row;
        }

        /// <summary>
        /// Splits columns into rows greedily, then moves items from the end of one row to the start
        /// of the next while that lowers the largest per-row leftover, and widens columnWidths in
        /// place by each row's leftover share. Returns, for each break, the index of the last
        /// column in that row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int[] GetRowBreaks(double availableWidth, double[] columnWidths)
        {
            double bestExtra = 0.0;
            int count = columnWidths.Length;
            int breakCount = rows - 1;
            double rowWidth = 0.0;
            int rowItems = 0;
            int[] breaks = new int[breakCount];
            int[] bestBreaks = new int[breakCount];
            int[] rowItemCounts = new int[rows];
            double[] rowWidths = new double[rows];
            double[] rowExtras = new double[rows];
            double[] bestRowExtras = new double[rows];
            int row = 0;

            for (int i = 0; i < count; i++)
            {
                // Greedy pass with the same wrapping rule as MeasureOverride; each closed row's
                // extra is its leftover width divided by its item count.
                if (rowWidth + columnWidths[i] > availableWidth && rowItems > 0)
                {
                    rowWidths[row] = rowWidth;
                    rowItemCounts[row] = rowItems;
                    double extra = Math.Max(0.0, (availableWidth - rowWidth) / rowItems);
                    rowExtras[row] = extra;
                    breaks[row] = i - 1;
                    if (bestExtra < extra)
                    {
                        bestExtra = extra;
                    }
                    row++;
                    rowWidth = columnWidths[i];
                    rowItems = 1;
                }
                else
                {
                    rowWidth += columnWidths[i];
                    // Zero-width columns added to an open row are not counted as row items, so
                    // they do not dilute its extra.
                    if (columnWidths[i] != 0)
                    {
                        rowItems++;
                    }
                }
            }

            // The greedy pass produced one row: no breaks, and widths are left unchanged.
            if (row == 0)
            {
                return new int[0];
            }

            rowWidths[row] = rowWidth;
            rowItemCounts[row] = rowItems;
            // Worked example: width 300 and columns 100,100,100,60 give rows [0..2] and [3], with
            // extras 0 and 240.
            double lastExtra = (availableWidth - rowWidth) / rowItems;
            rowExtras[row] = lastExtra;
            if (bestExtra < lastExtra)
            {
                bestExtra = lastExtra;
            }
            breaks.CopyTo(bestBreaks, 0);
            rowExtras.CopyTo(bestRowExtras, 0);

            while (true)
            {
                // Each pass picks the row with the largest positive extra, the earliest on ties;
                // it stops when that is row 0, which has no earlier row to take an item from, or
                // when no extra is positive.
                int widestRow = 0;
                double largestExtra = 0.0;
                for (int r = 0; r < rows; r++)
                {
                    if (largestExtra < rowExtras[r])
                    {
                        largestExtra = rowExtras[r];
                        widestRow = r;
                    }
                }

                if (widestRow == 0)
                {
                    break;
                }

                int previousRow = widestRow - 1;
                // The last item of the previous row is moved to the front of the widest row; if it
                // no longer fits there, balancing stops.
                double movedWidth = columnWidths[breaks[previousRow]];
                rowWidths[widestRow] += movedWidth;
                if (!(rowWidths[widestRow] <= availableWidth))
                {
                    break;
                }

                // In the example the first move gives rows [0,1] and [2,3] with extras 50 and 70;
                // the next gives extras 200 and 13.3, which is worse, and then row 0 is widest so
                // the loop ends.
                breaks[previousRow]--;
                rowItemCounts[widestRow]++;
                rowWidths[previousRow] -= movedWidth;
                rowItemCounts[previousRow]--;
                rowExtras[previousRow] = (availableWidth - rowWidths[previousRow]) / rowItemCounts[previousRow];
                rowExtras[widestRow] = (availableWidth - rowWidths[widestRow]) / rowItemCounts[widestRow];

                double maxExtra = 0.0;
                for (int r = 0; r < rows; r++)
                {
                    if (maxExtra < rowExtras[r])
                    {
                        maxExtra = rowExtras[r];
                    }
                }

                // A worse or equal state remains the working state but is not saved; only a
                // strictly smaller largest extra replaces the best breaks and extras.
                if (maxExtra >= bestExtra)
                {
                    continue;
                }

                bestExtra = maxExtra;
                breaks.CopyTo(bestBreaks, 0);
                rowExtras.CopyTo(bestRowExtras, 0);
            }

            // Each column gets its row's best extra; in the example the widths become
            // 150,150,170,130, filling both rows to 300.
            int rowIndex = 0;
            for (int i = 0; i < count; i++)
            {
                columnWidths[i] += bestRowExtras[rowIndex];
                if (rowIndex < breakCount && bestBreaks[rowIndex] == i)
                {
                    rowIndex++;
                }
            }

            return bestBreaks;
        }

        /// <summary>
        /// Each visible child gets the full width and its own desired height, stacked from the top.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LayoutVerticalArrange(Size finalSize)
        {
            double top = 0.0;

            foreach (UIElement item in InternalChildren)
            {
                if (item.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                var itemSize = GetItemDesiredSize(item);
                item.Arrange(new Rect(0, top, finalSize.Width, itemSize.Height));
                top += itemSize.Height;
            }
        }

        #endregion
    }
}
