using System.Windows;
using ZenreVex.Config;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// Opens the popup chosen in the editor for a cell's content, as a stat cell opens its own:
    /// on hover, or on a click when the popup settings say so.
    /// </summary>
    public class AssignPopupHelper : IAssignPopupHelper
    {
        private readonly IPopupAssignable content;
        private readonly StatisticsViewData data;
        private readonly StatisticsViewContext context;

        public AssignPopupHelper(IPopupAssignable content, StatisticsViewData data, StatisticsViewContext context)
        {
            this.content = content;
            this.data = data;
            this.context = context;
        }

        public void AssignPopup(FrameworkElement element)
        {
            if (!content.IsPopupAssigned || content.AssignedPopupId == 0)
                return;

            if (ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
                StatsTableCellPopupHelper.AssignPopupOnClick(element, content.AssignedPopupId, data, AssignedPopupContext());
            else
                new PopupTreeController(element, GetAssignedPopupWindow, ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
        }

        /// <summary>
        /// Popups disabled for the HUD come back as null, so no window opens.
        /// </summary>
        private Window GetAssignedPopupWindow()
        {
            if (context.IsHud && ConfigHudGeneral.I.DisablePopups)
                return null;
            return StatsTableCellPopupHelper.GetAssignedPopupWindow(content.AssignedPopupId, data, AssignedPopupContext());
        }

        private StatisticsViewContext AssignedPopupContext()
        {
            return context.Clone(c => c.IsHud = false, c => c.IsAssignedPopup = true);
        }
    }
}
