using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The drag preview: the dragged data shown through a template in the adorner layer, placed
    /// relative to the element being dragged. It adds itself to the layer when created.
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter _contentPresenter;
        private readonly AdornerLayer _adornerLayer;
        private double _left;
        private double _top;

        public DraggedAdorner(object dragData, DataTemplate dragTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            _adornerLayer = adornerLayer;
            // The preview never takes the mouse, so drag events keep reaching the drop targets
            // under the cursor.
            IsHitTestVisible = false;

            _contentPresenter = new ContentPresenter
            {
                Content = dragData,
                ContentTemplate = dragTemplate,
                Opacity = 0.7
            };
            AddVisualChild(_contentPresenter);

            _adornerLayer.Add(this);
        }

        /// <summary>
        /// Offsets from the dragged element's top-left corner.
        /// </summary>
        public void SetPosition(double left, double top)
        {
            _left = left;
            _top = top;
            _adornerLayer.Update(AdornedElement);
        }

        public void Detach()
        {
            _adornerLayer.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _contentPresenter.Measure(constraint);
            return _contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return _contentPresenter;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_left, _top));
            return result;
        }
    }
}
