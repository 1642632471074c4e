using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using MaterialDalronexDesign;
using ZenreVex.Hud;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A popup's tabs: one StatPageViewLogical per stat page, each holding its items where their
    /// bounds place them. The player's main popup shows them in a MainPopupView, any other popup
    /// (assigned popups, inner tabs on a page) in a plain tab control.
    /// </summary>
    public class PopupViewLogical : FrameworkElementLogical
    {
        public readonly Popup Popup;
        public readonly StatisticsViewData Data;
        public readonly StatisticsViewContext Context;

        public PopupViewLogical(Popup popup, StatisticsViewData data, StatisticsViewContext context)
        {
            Popup = popup;
            Data = data;
            Context = context;

            foreach (var statPage in popup.StatPages)
            {
                var pageView = new StatPageViewLogical { Header = statPage.Name };
                foreach (var statPageItem in statPage.StatPageItems)
                {
                    pageView.AddLogicalChild(new StatPageItemViewLogical(statPageItem, data, context, default(HudDeltaParams))
                        .WithMargin(statPageItem.Bounds.X, statPageItem.Bounds.Y)
                        .AlignTopLeft());
                }
                AddLogicalChild(pageView);
            }
        }

        /// <summary>
        /// Tabs along the top unless the popup places them at the bottom or down the left side.
        /// </summary>
        public override FrameworkElement GetRootView()
        {
            var tabControl = Context.IsMainPopup && !(Parent is StatPageItemViewLogical)
                ? new MainPopupView { TabsPlacement = Popup.TabsPlacement }
                : new MaterialTabControl();

            tabControl.TabStripPlacement = Popup.TabsPlacement == PopupTabsPlacement.BottomLeft ? System.Windows.Controls.Dock.Bottom
                : Popup.TabsPlacement.IsVertical() ? System.Windows.Controls.Dock.Left
                : System.Windows.Controls.Dock.Top;
            if (Popup.Background != null)
                tabControl.Background = BrushCache.Default.GetBrush(Popup.Background);

            return SetProperties(tabControl);
        }

        /// <summary>
        /// Pages are added in the order of Children, so the new tab takes the header of the page at
        /// its index.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            var tabControl = (TabControl)rootView;
            var header = (Children[tabControl.Items.Count] as StatPageViewLogical)?.Header;
            tabControl.Items.Add(new TabItem { Header = header, Content = child });
        }
    }
}
