/*
 * A window that opens offset from the mouse cursor and closes when the close button in its
 * template is clicked. Both factory methods place the given content with a 5, 5 offset. The
 * hands-list one also turns EnableRootScrollViewer off, which otherwise defaults to true. Both
 * extra properties are dependency properties, so a template or style can bind to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    public partial class PopupWindow : Window
    {
        /// <summary>
        /// Defaults to null, and nothing in this class reads it, so its effect is left to whatever
        /// template binds to it.
        /// </summary>
        public static readonly DependencyProperty TitleHoveredElementsBackgroundBrushProperty =
            DependencyProperty.Register("TitleHoveredElementsBackgroundBrush", typeof (Brush), typeof (PopupWindow),
                new PropertyMetadata(null));

        public Brush TitleHoveredElementsBackgroundBrush
        {
            get { return (Brush) GetValue(TitleHoveredElementsBackgroundBrushProperty); }
            set { SetValue(TitleHoveredElementsBackgroundBrushProperty, value); }
        }

        public static readonly DependencyProperty EnableRootScrollViewerProperty =
            DependencyProperty.Register("EnableRootScrollViewer", typeof (bool), typeof (PopupWindow),
                new PropertyMetadata(true));

        public bool EnableRootScrollViewer
        {
            get { return (bool) GetValue(EnableRootScrollViewerProperty); }
            set { SetValue(EnableRootScrollViewerProperty, value); }
        }

        /// <summary>
        /// The window opens dx, dy away from the mouse cursor, pushed inward where it would
        /// leave the working area.
        /// </summary>
        public PopupWindow(double dx, double dy)
        {
            this.SetOpenToFitWorkingArea(dx, dy);
        }

        public static PopupWindow CreateHandsListPopup(UIElement handListView)
        {
            var popup = new PopupWindow(5, 5)
            {
                Content = handListView,
                EnableRootScrollViewer = false,
            };
            return popup;
        }

        public static PopupWindow Create(UIElement content)
        {
            var popup = new PopupWindow(5, 5)
            {
                Content = content,
            };
            return popup;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The close button can be looked up only once the template is applied. When the
            // template has no element named PART_CloseButton, no Click handler is attached and the
            // window has to be closed some other way.
            DependencyObject closeButton = GetTemplateChild("PART_CloseButton");
            if (closeButton != null)
                closeButton.Cast<Button>().Click += (a, b) => Close();
        }
    }
}
