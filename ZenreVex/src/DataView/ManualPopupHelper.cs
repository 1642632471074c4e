using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Builds popup windows from the logical view tree: every logical element below the root gets
    /// its view, added to its parent's view.
    /// </summary>
    public static class ManualPopupHelper
    {
        /// <summary>
        /// rootView is rootLogical's view; the views of everything below it are built and added,
        /// then the popup shows its tab at selectedTabIndex.
        /// </summary>
        public static void InitializePopup(FrameworkElement rootView, FrameworkElementLogical rootLogical, PopupViewLogical popupView, int selectedTabIndex)
        {
            AddChildrenViews(rootLogical, rootView);

            var tabControl = popupView.RootView as TabControl;
            if (tabControl != null && selectedTabIndex < tabControl.Items.Count)
                tabControl.SelectedIndex = selectedTabIndex;
        }

        /// <summary>
        /// Opens and returns the player's main popup, the profile's popup at the tab
        /// selectedTabIndex, marked as this player's main popup.
        /// </summary>
        public static Window OpenMainPopup(StatisticsViewData data, StatisticsViewContext context, PopupProfile popupProfile, int selectedTabIndex)
        {
            var rootView = CreatePopupView(popupProfile.Popup, data, context, selectedTabIndex, out var popupView);
            popupView.RootView.DataContext = new MainPopupViewModel(data, context, popupProfile);

            var window = new PopupWindow(0, 0) { Content = rootView }.ToMoveWindowByLeftMouse();
            PopupHelper.SetIsMainPopup(window, true);
            PopupHelper.SetPlayer(window, data.Player);
            SaveNotesInWindowHelper.SetEnabled(window, true);
            SaveNotesInWindowHelper.SetInstance(window, new SaveNotesInWindowHelper(window));
            SaveNotesInWindowHelper.SetPlayer(window, data.Player);
            window.Show();
            return window;
        }

        /// <summary>
        /// The view of the popup for the player's data, bordered, showing its tab at
        /// selectedTabIndex.
        /// </summary>
        public static FrameworkElement CreatePopupView(Popup popup, StatisticsViewData data, StatisticsViewContext context, int selectedTabIndex, out PopupViewLogical popupView)
        {
            popupView = new PopupViewLogical(popup, data, context);
            var border = new BorderLogical(popupView);
            var rootView = border.GetRootView();
            border.RootView = rootView;

            InitializePopup(rootView, border, popupView, selectedTabIndex);
            return rootView;
        }

        private static void AddChildrenViews(FrameworkElementLogical logical, FrameworkElement view)
        {
            foreach (var child in logical.Children)
            {
                var childView = child.GetRootView();
                child.RootView = childView;
                AddChildrenViews(child, childView);
                logical.AddChild(view, childView);
                child.IsInitialized = true;
            }
        }
    }
}
