/*
 * Builds a statistics page view as a StatsPagePanel and adds each child view to that panel's
 * Children.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using Brushes = System.Windows.Media.Brushes;
using Panel = System.Windows.Controls.Panel;

namespace ZenreVex.DataView
{
    public class StatPageViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Resolved once when the type is first used, and shared by all pages.
        /// </summary>
        static PreflopChartsDetectionManager preflopChartsDetectionManager =
            Workflow.Get<PreflopChartsDetectionManager>();
        
        public string Header;
        
        /// <summary>
        /// Each call returns a new, empty panel.
        /// </summary>
        public override FrameworkElement GetRootView() => new StatsPagePanel();

        /// <summary>
        /// Expects the panel made by GetRootView; for any other element the cast gives null and
        /// adding throws.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
            => (rootView as StatsPagePanel).Children.Add(child);
    }
}
