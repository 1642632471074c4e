/*
 * Exercises the popup and HUD editor view models without a window. It covers adding notes, hands
 * and tab containers at canvas points, copy and paste, delete, applying display conditions to a
 * selection, dragging an item into tabs, and tab management. Each change is checked again after
 * undo and redo. Pages come either straight from a StatPage with their own UndoRedoManager or from
 * the StatPages of a PopupViewModel. The assertions read back item order, selection, bounds and
 * the rebuilt model.
 */
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;
using Xunit;

namespace CalsaLia.Tests
{
    public class EditorCanvasTests
    {
        public EditorCanvasTests() => WpfTypesUnderMono.Install();

        [Fact]
        public void PageItemsAreAddedPastedAndDeletedWithUndo()
        {
            var page = new StatPageViewModel(new StatPage { Title = "Stats" }, new UndoRedoManager(), null);
            page.AddNotesContainerCommands.Execute(new Point(10, 20));
            page.AddHandsContainerCommand.Execute(new Point(500, 20));
            var notes = page.StatPageItems[0];
            var hands = page.StatPageItems[1];
            // Each added item becomes the only selection.
            Assert.Equal(new[] { false, true }, page.StatPageItems.Select(x => x.IsSelected));
            Assert.IsType<NotesContainerViewModel>(notes.Content);

            // Copy takes the current selection, which is only the hands container. Paste at (100,
            // 200) puts a new copy there with 600 by 600 bounds.
            page.CopySelectedItemsCommand.Execute(null);
            Assert.True(page.PasteCommand.CanExecute(new Point(100, 200)));
            page.PasteCommand.Execute(new Point(100, 200));
            var pasted = page.StatPageItems[2];
            Assert.IsType<HandsContainerViewModel>(pasted.Content);
            Assert.NotSame(hands.Content, pasted.Content);
            Assert.Equal((100d, 200d, 600d, 600d), (pasted.Bounds.X, pasted.Bounds.Y, pasted.Bounds.Width, pasted.Bounds.Height));
            // After the paste, both the pasted item and the original hands container are selected.
            // That is why the delete below removes two items.
            Assert.True(pasted.IsSelected && hands.IsSelected);

            // One undo removes the whole paste, and one redo brings back the same instance rather
            // than a new copy.
            page.UndoRedoManager.Undo();
            Assert.Equal(new[] { notes, hands }, page.StatPageItems);
            page.UndoRedoManager.Redo();
            Assert.Equal(new[] { notes, hands, pasted }, page.StatPageItems);

            // The two selected items go in one step and come back in their places.
            Assert.True(page.DeleleSelectedItemsCommand.CanExecute(null));
            page.DeleleSelectedItemsCommand.Execute(null);
            Assert.Equal(new[] { notes }, page.StatPageItems);
            Assert.False(page.IsItemsCollectionEmpty);
            page.UndoRedoManager.Undo();
            Assert.Equal(new[] { notes, hands, pasted }, page.StatPageItems);

            // GetModel rebuilds the StatPage from the view models, keeping the title and the order
            // and types of item contents.
            var saved = page.GetModel();
            Assert.Equal("Stats", saved.Title);
            Assert.Equal(new[] { typeof(NotesContainer), typeof(HandsContainer), typeof(HandsContainer) }, saved.StatPageItems.Select(x => x.Content.GetType()));
        }

        [Fact]
        public void DisplayConditionsAreAppliedToTwoSelectedItemsWithUndo()
        {
            var page = new PopupViewModel(new Popup(new[] { new StatPage() }), null).StatPages[0];
            page.AddNotesContainerCommands.Execute(new Point(10, 20));
            page.AddHandsContainerCommand.Execute(new Point(500, 20));
            var notes = page.StatPageItems[0];
            var hands = page.StatPageItems[1];
            // Ctrl+click adds the notes to the selection: the panel shows the conditions to apply.
            page.OnSelectionInitiated(new SelectionInitiatedArgs { Source = notes, IsControlPressed = true });
            Assert.Same(StatPageViewModel.DefaultDisplayOptionsProvider, page.SelectedPropertiesProvider);
            // DefaultDisplayOptionsProvider is static, so IsReg is set back to false at the end of
            // the test for the tests that run later.
            StatPageViewModel.DefaultDisplayOptionsProvider.DisplayOptions.IsReg = true;

            // Mass apply copies the provider's options onto every selected item, and a single undo
            // reverts both items.
            page.MassApplyDisplayOptionsCommand.Execute(null);
            Assert.True(notes.DisplayOptions.GetModel().IsReg && hands.DisplayOptions.GetModel().IsReg);
            page.UndoRedoManager.Undo();
            Assert.False(notes.DisplayOptions.GetModel().IsReg || hands.DisplayOptions.GetModel().IsReg);
            StatPageViewModel.DefaultDisplayOptionsProvider.DisplayOptions.IsReg = false;
        }

        [Fact]
        public void AnItemDraggedIntoTabsOnItsPageGoesBackByOneUndo()
        {
            var page = new PopupViewModel(new Popup(new[] { new StatPage() }), null).StatPages[0];
            page.AddTabsCommand.Execute(new Point(100, 100));
            page.AddNotesContainerCommands.Execute(new Point(10, 10));
            // The tabs were added first, so they are StatPageItems[0]. Their content is a
            // PopupViewModel whose first page receives the drop.
            var tabsPage = ((PopupViewModel)page.StatPageItems[0].Content).StatPages[0];
            var notes = page.StatPageItems[1];

            // Dragged by its top bar until its centre is over the tabs.
            notes.OnDragStarted(400, 300);
            notes.OnDragDelta(300, 300, HorizontalAlignment.Stretch, VerticalAlignment.Top);
            // On completion the item leaves the outer page and becomes the only item on the tabs'
            // first page. One undo reverses the whole move.
            notes.OnDragCompleted();
            Assert.Equal(new[] { notes }, tabsPage.StatPageItems);
            Assert.DoesNotContain(notes, page.StatPageItems);

            page.UndoRedoManager.Undo();
            Assert.Contains(notes, page.StatPageItems);
            Assert.Empty(tabsPage.StatPageItems);
        }

        [Fact]
        public void TabsAreAddedRemovedAndPastedWithUndo()
        {
            var popup = new PopupViewModel(new Popup(new[] { new StatPage { Title = "Main" }, new StatPage { Title = "Preflop" } }), null);
            var main = popup.StatPages[0];
            // The first page is selected as soon as the popup view model is built.
            Assert.Same(main, popup.SelectedStatPage);

            // The new tab is appended at the end, titled New tab, and becomes the selected tab.
            popup.AddNewTabCommand.Execute(null);
            var added = popup.StatPages[2];
            Assert.Equal("New tab", added.Title);
            Assert.Same(added, popup.SelectedStatPage);

            // Removing a tab selects the one that took its place; undo puts it back where it was.
            popup.RemoveTabCommand.Execute(main);
            Assert.Equal(new[] { "Preflop", "New tab" }, popup.StatPages.Select(x => x.Title));
            Assert.Same(popup.StatPages[0], popup.SelectedStatPage);
            // Tab removal is undone through TabsUndoCommand, which restores Main to index 0.
            popup.TabsUndoCommand.Execute(null);
            Assert.Equal(new[] { "Main", "Preflop", "New tab" }, popup.StatPages.Select(x => x.Title));

            main.CopyPageCommand.Execute(null);
            // Pasting with a target tab inserts the copy before that tab, at index 2 just ahead of
            // New tab, as a new instance.
            popup.PasteCommand.Execute(added);
            Assert.Equal(new[] { "Main", "Preflop", "Main", "New tab" }, popup.StatPages.Select(x => x.Title));
            Assert.NotSame(main, popup.StatPages[2]);

            // LeftTop placement makes the tabs vertical and not at the bottom, and the choice is
            // stored in the popup model.
            popup.SwitchTabsPlacementCommand.Execute(PopupTabsPlacement.LeftTop);
            Assert.True(popup.IsTabsVertical && !popup.IsTabsBottom);
            Assert.Equal(PopupTabsPlacement.LeftTop, popup.GetModel().TabsPlacement);
        }
    }
}
