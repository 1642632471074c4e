namespace MaterialDalronexDesign
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Border that clips its child to its rounded corners, so the child's own background does not
    /// show past them.
    /// </summary>
    public class ClippingBorder : Border
    {
        private readonly RectangleGeometry _clipRect = new RectangleGeometry();
        private object _oldClip;

        public override UIElement Child
        {
            get { return base.Child; }
            set
            {
                if (Child != value)
                {
                    // The clip this border put on the previous child is taken off again, restoring
                    // whatever clip that child had of its own.
                    if (Child != null)
                    {
                        if (_oldClip == DependencyProperty.UnsetValue)
                            Child.ClearValue(UIElement.ClipProperty);
                        else
                            Child.SetValue(UIElement.ClipProperty, _oldClip);
                    }

                    _oldClip = value?.ReadLocalValue(UIElement.ClipProperty);
                    base.Child = value;
                }
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            ApplyChildClip();
            base.OnRender(dc);
        }

        /// <summary>
        /// The clip follows the child's size at each render; its corners are the border's top-left
        /// radius less half the border line, which lies inside the rounded outline.
        /// </summary>
        private void ApplyChildClip()
        {
            UIElement child = Child;
            if (child == null)
                return;

            _clipRect.RadiusX = _clipRect.RadiusY = Math.Max(0.0, CornerRadius.TopLeft - BorderThickness.Left * 0.5);
            _clipRect.Rect = new Rect(child.RenderSize);
            child.Clip = _clipRect;
        }
    }
}
