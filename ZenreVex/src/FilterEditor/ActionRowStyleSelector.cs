/*
 * Picks the row style by whether the row's ActionRowViewModel holds any actions, using
 * NonEmptyActionsStyle or EmptyActionsStyle.
 */
using Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    public class ActionRowStyleSelector : StyleSelector
    {
        public Style EmptyActionsStyle { get; set; }
        public Style NonEmptyActionsStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The item is expected to be an ActionRowViewModel.
            if (item.Cast<ActionRowViewModel>().Actions.Count != 0)
                return NonEmptyActionsStyle;

            return EmptyActionsStyle;
        }
    }
}
