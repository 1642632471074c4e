/*
 * Builds a WPF Grid from a logical description. AddColumns and AddRows queue definitions that
 * share one minimum size, and GetRootView creates a new Grid holding those definitions in list
 * order. Child views are added straight into the Grid's Children collection. Each child's cell
 * comes from the Column and Row values that SetProperties applies to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class GridLogical : FrameworkElementLogical
    {
        public List<ColumnDefinitionLogical> Columns = new List<ColumnDefinitionLogical>();
        public List<RowDefinitionLogical> Rows = new List<RowDefinitionLogical>();

        /// <summary>
        /// A count of zero or less adds nothing.
        /// </summary>
        public void AddColumns(int count, double minWidth = 0)
        {
            for (int i = 0; i < count; ++i)
            {
                Columns.Add(new ColumnDefinitionLogical { MinWidth = minWidth });
            }
        }

        public void AddRows(int count, double minHeight = 0)
        {
            for (int i = 0; i < count; ++i)
            {
                Rows.Add(new RowDefinitionLogical { MinHeight = minHeight });
            }
        }

        public override FrameworkElement GetRootView()
        {
            var grid = new Grid();
            // Definitions are converted fresh for every Grid built, so one logical grid can
            // produce several views.
            Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition()));
            Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition()));

            return grid;
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as Grid).Children.Add(child);
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as Grid).Children.Remove(child);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            // Cast throws during enumeration if the Grid holds a child that is not a
            // FrameworkElement.
            return (rootView as Grid).Children.Cast<FrameworkElement>();
        }
    }
}
