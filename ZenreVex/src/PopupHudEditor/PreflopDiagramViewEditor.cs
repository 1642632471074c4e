/*
 * Grid that renders a preflop diagram in the editor and registers itself as a drop target.
 * ReloadData rebuilds it entirely from SizeId: the size table gives the square edge for Width and
 * Height, the brush provider gives the background and an optional foreground rectangle, and the
 * helper sets the adorners. The rebuild runs once the grid loads and again on every SizeId change.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewEditor : System.Windows.Controls.Grid
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            DragDropController.SetIsDropTarget(this, true);
            // The adorner layer exists only once the grid is loaded.
            Loaded += delegate { ReloadData(); };
        }

        public int SizeId
        {
            get { return (int)GetValue(SizeIdProperty); }
            set { SetValue(SizeIdProperty, value); }
        }

        public static readonly DependencyProperty SizeIdProperty =
            DependencyProperty.Register("SizeId", typeof(int), typeof(PreflopDiagramViewEditor), new PropertyMetadata(6, SizeIdPropertyChangedCallbackHandler));

        private static void SizeIdPropertyChangedCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PreflopDiagramViewEditor).ReloadData();
        }

        public void ReloadData()
        {
            // Clearing first keeps repeated reloads from stacking old rectangles.
            Children.Clear();
            var sizeInfo = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(SizeId);
            Background = PreflopDiagramBrushProvider.GetBackgroundBrush(SizeId);
            Width = sizeInfo.Edge;
            Height = sizeInfo.Edge;
            var foregroundBrush = PreflopDiagramBrushProvider.GetForegroundBrush(SizeId);
            // A size with no foreground brush gets only the background.
            if (foregroundBrush != null)
            {
                this.Add(new Rectangle { Fill = foregroundBrush }, 0, 0, 0d, 14, 14);
            }
            PreflopDiagramHelper.SetAdorners(this, sizeInfo);
        }
    }
}
