/*
 * Builds the popup windows opened from statistics cells and attaches their click, pin and move
 * behaviours. A stat cell's entity id resolves to a filter, which gets a preflop or postflop stat
 * view inside a window with the filter's description. An assigned popup id resolves to a popup
 * profile's popup or, failing that, to a single stat page found across all profiles. Both kinds of
 * window open the player's main popup on a left click that does not move them. AssignPopupOnClick
 * attaches a left-button handler that builds and shows a new assigned popup on each click.
 */
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  public static class StatsTableCellPopupHelper
  {
    public static Window GetFilterStatPopupWindow(StatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) {
      // The context is cloned first so that the popup flags set below leave the caller's context
      // unchanged.
      context = context.Clone();

      context.IsMainPopup = false;
      context.IsAssignedPopup = false;
      context.IsStatsPopup = true;

      // Null is returned when there is no stat data or when the cell's entity id has no filter, so
      // callers must handle a null window.
      if (data.StatData == null) {
        return null;
      }

      Filter filter = statCellContent.EntityId.GetFilter();

      if (filter == null) {
        return null;
      }

      // Preflop filters get the preflop view and every other filter falls through to the postflop
      // view; both are padded by 8 inside a dark scroll viewer that is then offset by -8.
      if (filter.IsPreflopFilter()) {
        return new PopupWithDescriptionWindow(
            content: (UIElement)new PreflopStatPopupView(statCellContent.EntityId, data, context).WithMargin(8, 8, 8, 8).PackedIntoDarkScrollViewer().WithMargin(-8, -8, -8, -8),
            description: filter.GetDescriptionView())
          .ReduceHeightToFitWorkingArea()
          .ToMoveWindowByLeftMouse()
          .ToPinOnMoved()
          .ToPinOnRightClick()
          .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
          .ToCloseOnLeftClick();
      }

      return new PopupWithDescriptionWindow(
          content: (UIElement)new PostflopStatPopupView(statCellContent.EntityId, data, context).WithMargin(8, 8, 8, 8).PackedIntoDarkScrollViewer().WithMargin(-8, -8, -8, -8),
          description: filter?.GetDescriptionView())
        .ReduceHeightToFitWorkingArea()
        .ToMoveWindowByLeftMouse()
        .ToPinOnMoved()
        .ToPinOnRightClick()
        .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
        .ToCloseOnLeftClick();
    }

    public static Window GetAssignedPopupWindow(int popupOnHoverId, StatisticsViewData data, StatisticsViewContext context) {
      PopupViewLogical popupView = null;
      // The id is first treated as a popup profile id; if that profile has no popup, the same id
      // is searched as a stat page id across every profile's pages, with profiles lacking a popup
      // adding no pages.
      PopupProfile popupProfile = popupOnHoverId.GetEntity<PopupProfile>();
      
      if (popupProfile?.Popup != null) {
        popupView = new PopupViewLogical(popupProfile.Popup, data, context);
      }
      else {
        StatPage foundPopupPage = Workflow.Get<Repository<PopupProfile>>().ListObjects.SelectMany(x => x.Popup?.StatPages ?? Enumerable.Empty<StatPage>()).FirstOrDefault(x => x.Id == popupOnHoverId);
        
        if (foundPopupPage != null) {
          // A page found this way is shown as a one-page popup.
          popupView = new PopupViewLogical(new Popup(new[] { foundPopupPage }), data, context);
        }
      }

      // An id that matches neither a profile nor a page yields no window.
      if (popupView == null) {
        return null;
      }

      PopupWindow popupWindow = new PopupWindow(0, 0)
        .ToMoveWindowByLeftMouse()
        .ToPinOnMouseClick();

      // The border becomes the window's root, linked to its view through both the tree helper and
      // RootView before the popup is initialized from it.
      BorderLogical border = new BorderLogical(popupView);
      FrameworkElement rootView = border.GetRootView();
      ManualTreeHelper.SetLogicalView(rootView, border);

      border.RootView = rootView;
      popupWindow.Content = rootView;

      ManualPopupHelper.InitializePopup(rootView, border, popupView, 0);

      // Enables note saving in this window for the player shown.
      SaveNotesInWindowHelper.SetEnabled(popupWindow, true);
      SaveNotesInWindowHelper.SetInstance(popupWindow, new SaveNotesInWindowHelper(popupWindow));
      SaveNotesInWindowHelper.SetPlayer(popupWindow, data.Player);

      return popupWindow
        .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
        .ToCloseOnRightClick()
        .ToCloseOnLeftClick();
    }

    /// <summary>
    /// A left click on the window that does not move it opens the player's main popup, with a copy
    /// of the window's context and the hand it shows, before the window's other click behaviours.
    /// </summary>
    public static T ToOpenMainPopupOnClickWithoutMove<T>(this T wnd, NicknameRoom player, GameTypeOption gameTypeOption, StatisticsViewContext context, Hand currentHand) where T : Window {
      PopupWindowBehaviours.AddLeftClickAction(wnd, () => StatisticsPopupService.ShowMainPopup(player.Nickname, player.Room, gameTypeOption, context.Clone(), currentHand));
      return wnd;
    }

    public static void AssignPopupOnClick(FrameworkElement el, int assignedPopupId, StatisticsViewData data, StatisticsViewContext context) {
      el.MouseLeftButtonDown += (s, e) => {
        // The setting is read on every click, so clicks on HUD cells do nothing while popups are
        // disabled there.
        if (context.IsHud && ConfigHudGeneral.I.DisablePopups) {
          return;
        }

        Window popupWindow = GetAssignedPopupWindow(assignedPopupId, data, context);

        if (popupWindow != null) {
          popupWindow
            .ToPinOnMouseClick(visible: false)
            .ToPinOnMoved(visible: false)
            .ToMoveByRightMouse(true)
            .ToMoveWindowByLeftMouse(true)
            .ToCloseOnRightClick()
            .ToCloseOnLeftClick();

          popupWindow.Show();

          // The click is marked handled only when a window opens, which stops it from bubbling to
          // parent elements.
          e.Handled = true;
        }
      };
    }
  }
}
