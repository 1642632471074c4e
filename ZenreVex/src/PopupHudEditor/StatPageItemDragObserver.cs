/*
 * Tracks an item dragged around the popup HUD editor, picks the stat page it would land on, and
 * moves it there on release. OnDragStarted must run first: it snapshots the item's enclosing popup
 * item and that popup's page, the last page among its parents, the items under that page that hold
 * a popup with a selected page, and the dragged item's descendants. OnDragDelta reuses that
 * snapshot on every move to choose targetPage and to set WantsReceiveItem on that page only.
 * OnDragCompleted positions the item inside targetPage and moves it there. Exceptions in each step
 * are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    ///     Watches dragging of items on page
    /// </summary>
    public class StatPageItemDragObserver : IDragObserver
    {
        private readonly StatPageItemViewModel draggedItem;
        private List<object> draggedChildren;
        private StatPageViewModel draggedItemParentPage;
        /// <summary>
        /// Reversed, so OnDragDelta tests these popup items in the opposite order from GetAllItems
        /// and stops at the first match.
        /// </summary>
        private List<StatPageItemViewModel> pageItems;
        private StatPageItemViewModel popupItemOfDragItem;
        private StatPageViewModel popupItemParentPage;
        private StatPageViewModel statPageOfDragItem;
        /// <summary>
        /// Set by the latest OnDragDelta; while it is null, OnDragCompleted does nothing.
        /// </summary>
        private StatPageViewModel targetPage;

        public StatPageItemDragObserver(StatPageItemViewModel draggedItem)
        {
            this.draggedItem = draggedItem;
        }

        public void OnDragCompleted()
        {
            try
            {
                if (targetPage != null)
                {
                    StatPageItemViewModel targetItem = targetPage.FindParent<StatPageItemViewModel>();
                    // Content origin of the target's popup item in root coordinates. With no
                    // enclosing item, an infinite rectangle at the origin leaves only the lower
                    // limit of 2 in force.
                    Rect targetBounds = targetItem != null
                        ? targetItem.GetBoundsRelativeToRoot().Shift(targetItem.GetGapBetweenContent().Left,
                            targetItem.GetGapBetweenContent().Top)
                        : new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
                    Rect sourceBounds = draggedItem.GetBoundsRelativeToRoot();
                    // Converts the item's position to target-local coordinates, at least 2.
                    // Example: source X 260, width 80, target X 100, width 200 gives x = 160, and
                    // 160 + 80 > 190, so x becomes 200 - 80 - 10 = 110.
                    double x = Math.Max(2, sourceBounds.X - targetBounds.X);
                    double y = Math.Max(2, sourceBounds.Y - targetBounds.Y);

                    if (x + sourceBounds.Width > targetBounds.Width - 10)
                        x = targetBounds.Width - sourceBounds.Width - 10;

                    if (y + sourceBounds.Height > targetBounds.Height - 10)
                        y = targetBounds.Height - sourceBounds.Height - 10;

                    // The right and bottom clamps go below 2 when the item is wider or taller than
                    // the target less 10, so the minimum is applied again.
                    draggedItem.SetBounds(new Rect(Math.Max(2, x), Math.Max(2, y),
                        sourceBounds.Width, sourceBounds.Height));

                    StatPageViewModel stPage = draggedItem.Parent as StatPageViewModel;

                    // Removal and addition share one undo transaction, so a single undo reverses
                    // the whole move.
                    using (new UndoTransaction(stPage.UndoRedoManager, ""))
                    {
                        stPage.RemoveItem(draggedItem);
                        targetPage.AddItem(draggedItem, true).IsSelected = true;
                    }

                    targetPage.WantsReceiveItem = false;
                }
            }
            catch (Exception exception)
            {
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragCompleted", exception, null,
                    Level.Warning);
            }
        }

        public void OnDragStarted()
        {
            try
            {
                // Takes the first popup item among the parents; OnDragDelta falls back to that
                // item's page when the drag leaves the popup.
                popupItemOfDragItem = draggedItem.GetAllParents().OfType<StatPageItemViewModel>().FirstOrDefault();

                if (popupItemOfDragItem != null)
                    popupItemParentPage = popupItemOfDragItem.GetAllParents().OfType<StatPageViewModel>().FirstOrDefault();

                // Last() throws when the item has no parent page; that lands in the catch below
                // and leaves the snapshot fields unset.
                statPageOfDragItem = draggedItem.GetAllParents().OfType<StatPageViewModel>().Last();

                pageItems = statPageOfDragItem.GetAllItems()
                    .Where(
                        x =>
                            x.Content is PopupViewModel &&
                            ((PopupViewModel)x.Content).SelectedStatPage != null)
                    .ToList();
                pageItems.Reverse();

                // Descendants are kept so the item cannot be dropped into a popup it contains.
                draggedChildren = draggedItem.GetAllChildren().ToList();
            }
            catch (Exception exception)
            {
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragStarted", exception, null,
                    Level.Warning);
            }
        }

        public void OnDragDelta()
        {
            Rect popupItemBounds;
            PopupViewModel popupControl;

            try
            {
                Point dragedItemCenter = draggedItem.GetBoundsRelativeToRoot().Center();
                // Reset on every move, so the target reflects only the current position.
                targetPage = null;
                foreach (StatPageItemViewModel popupItem in pageItems.Where(IsPossibleTargetForDragItem))
                {
                    popupItemBounds = popupItem.GetVisibleBoundsRelativeToRoot();
                    popupControl = (PopupViewModel)popupItem.Content;
                    if (popupItemBounds.Contains(dragedItemCenter) && popupControl.SelectedStatPage != null)
                    {
                        // Accepts this popup only when the center is not over one of the selected
                        // page's own popup items.
                        if (
                            popupControl.SelectedStatPage.StatPageItems.Where(
                                x => x.Content is PopupViewModel)
                                .All(x => !x.GetBoundsRelativeToRoot().Contains(dragedItemCenter)))
                        {
                            ((PopupViewModel)popupItem.Content).SelectedStatPage.WantsReceiveItem = true;
                            targetPage = ((PopupViewModel)popupItem.Content).SelectedStatPage;
                            break;
                        }
                    }
                }

                // Bounds here are local to the enclosing popup: a center past its width or height,
                // or a top-left more than 10 outside, overrides the loop's choice with the popup's
                // parent page. Example: popup width 300 and item center X 310 selects that page.
                if (popupItemOfDragItem != null)
                {
                    Point pt = draggedItem.Bounds.Center;
                    if (pt.X > popupItemOfDragItem.Bounds.Width || pt.Y > popupItemOfDragItem.Bounds.Height ||
                        draggedItem.Bounds.X < -10 || draggedItem.Bounds.Y < -10)
                    {
                        targetPage = popupItemParentPage;
                        targetPage.WantsReceiveItem = true;
                    }
                }

                // Clears the highlight on every scanned page except the chosen target.
                pageItems.Select(x => x.Content)
                    .Cast<PopupViewModel>()
                    .Select(x => x.SelectedStatPage)
                    .NotEqual(targetPage)
                    .ForEach(x => x.WantsReceiveItem = false);
                // The popup's parent page is cleared on its own, because the scan above covers
                // only the pages inside the scanned popups.
                if (!ReferenceEquals(popupItemParentPage, targetPage) && popupItemParentPage != null)
                    popupItemParentPage.WantsReceiveItem = false;
            }
            catch (Exception exception)
            {
                LogSessions.Editor.LogException("in StatPageItemDragObserver.OnDragDelta", exception);
            }
        }

        /// <summary>
        /// Rejects the dragged item, its own enclosing popup and its descendants.
        /// </summary>
        private bool IsPossibleTargetForDragItem(StatPageItemViewModel popupItem)
        {
            bool result = !ReferenceEquals(popupItem, this.draggedItem) &&
                          !ReferenceEquals(popupItem, this.popupItemOfDragItem) &&
                          !this.draggedChildren.Contains(popupItem);
            return result;
        }
    }
}
