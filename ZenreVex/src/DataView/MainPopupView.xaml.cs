/*
 * A tab control for popup windows that loads its own style from a XAML resource dictionary and
 * wires up its template parts once the template is applied. The TabsPlacement dependency property
 * defaults to TopLeft. After the template is applied, the close button closes the containing
 * window. When the data context is a MainPopupViewModel whose context is a range research report,
 * that window is pinned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using Common;
using MaterialDalronexDesign;

namespace ZenreVex.DataView
{
    public class MainPopupView : MaterialTabControl
    {
        public static readonly DependencyProperty TabsPlacementProperty =
            DependencyProperty.Register("TabsPlacement", typeof(PopupTabsPlacement), typeof(MainPopupView),
                new PropertyMetadata(PopupTabsPlacement.TopLeft));

        public PopupTabsPlacement TabsPlacement
        {
            get { return (PopupTabsPlacement)GetValue(TabsPlacementProperty); }
            set { SetValue(TabsPlacementProperty, value); }
        }

        /// <summary>
        /// Looked up in the applied template on each access, so it is null before the template is
        /// applied or when the template has no part with this name.
        /// </summary>
        private Button CloseButton => (Button)GetTemplateChild("PART_CloseButton");
        private Button MinimizeButton => (Button)GetTemplateChild("PART_MinimizeButton");

        /// <summary>
        /// The template with the close and minimize buttons comes from MainPopupView.xaml.
        /// </summary>
        public MainPopupView()
        {
            // The style is found by using the type as its key in a dictionary loaded from this
            // assembly's pack path.
            Style = (Style)new ResourceDictionary { Source = new Uri("/ZenreVex;component/dataview/mainpopupview.xaml", UriKind.Relative) }[typeof(MainPopupView)];
        }

        public override void OnApplyTemplate()
        {
            // The base call comes first so that the template parts exist before the buttons are
            // looked up.
            base.OnApplyTemplate();

            CloseButton.Click += (a, b) => this.FindParentWindow().Close();

            // The data context is read only at this moment, so a context set after the template is
            // applied does not pin the window here.
            if (DataContext is MainPopupViewModel mainPopupViewModel)
            {
                if (mainPopupViewModel.Context.IsRangeResearchReport)
                    this.FindParentWindow().SetIsPinned(true);
            }
        }
    }
}
