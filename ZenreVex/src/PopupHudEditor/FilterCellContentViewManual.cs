/*
 * Displays a centered placeholder "99" as text and binds its font options and both alignments
 * one-way to the object that is the DataContext when the control initializes. getModel caches that
 * DataContext as a StatCellContentViewModel<Model.Filter>.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewManual : TextBlock
    {
        private StatCellContentViewModel<Model.Filter> cellContentViewModel;
        private StatCellContentViewModel<Model.Filter> defaultModel;

        /// <summary>
        /// Caches only a successful cast; while DataContext is not a
        /// StatCellContentViewModel&lt;Model.Filter&gt;, each call tries the cast again and returns
        /// null.
        /// </summary>
        private StatCellContentViewModel<Model.Filter> getModel()
        {
            if (cellContentViewModel == null)
                cellContentViewModel = DataContext as StatCellContentViewModel<Model.Filter>;
            return cellContentViewModel;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.AlignToCenter();

            Text = "99";

            // Setting Source fixes the binding to the DataContext object present at
            // initialization, so a later DataContext change does not update these three bindings.
            SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value")
            {
                Source = DataContext,
                Mode = BindingMode.OneWay
            });

            SetBinding(HorizontalAlignmentProperty, new Binding("HorizontalAlignment")
            {
                Source = DataContext,
                Mode = BindingMode.OneWay
            });

            SetBinding(VerticalAlignmentProperty, new Binding("VerticalAlignment")
            {
                Source = DataContext,
                Mode = BindingMode.OneWay
            });
        }
    }
}
