/*
 * Describes a WPF Border as a logical node. GetRootView creates a fresh Border and passes it
 * through UpdateView, which copies the brushes, thickness and shared layout values onto it, then
 * lets the optional popup helper attach to it. Border holds a single child, so a later AddChild
 * replaces the earlier one.
 */
using Common;
using ZenreVex.DataView.LogicalTree.Helpers;
using ProtoBuf;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class BorderLogical : FrameworkElementLogical
    {
        public Thickness BorderThickness;
        public string BorderBrush;
        public string Background;

        public IAssignPopupHelper AssignPopupHelper;

        public BorderLogical()
        {
        }

        public BorderLogical(FrameworkElementLogical child)
        {
            AddLogicalChild(child);
        }

        public override FrameworkElement GetRootView() => UpdateView(new Border());

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as Border).Child = child;
        }

        public FrameworkElement UpdateView(FrameworkElement view)
        {
            var obj = (Border)view;

            // A null brush name leaves the Border's current brush untouched, while BorderThickness
            // is always overwritten.
            if (BorderBrush != null)
                obj.BorderBrush = BrushCache.Default.GetBrush(BorderBrush);
            obj.BorderThickness = BorderThickness;
            if (Background != null)
                obj.Background = BrushCache.Default.GetBrush(Background);

            SetProperties(obj);

            AssignPopupHelper?.AssignPopup(obj);

            return view;
        }
    }
}
