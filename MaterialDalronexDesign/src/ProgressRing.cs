/*
 * Draws a busy ring in the control's Foreground that turns about its centre while IsActive is
 * true. Setting IsActive both redraws the control and starts or stops the rotation animation on
 * the shared RotateTransform, and OnRender sizes the ring to the shorter side of the control.
 */
namespace MaterialDalronexDesign
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Busy indicator drawn in the control's Foreground: an open ring that turns while IsActive;
    /// nothing is drawn while it is not.
    /// </summary>
    public class ProgressRing : Control
    {
        /// <summary>
        /// The default is false, so a ring whose IsActive is never set stays still and draws
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ProgressRing),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, (d, e) => ((ProgressRing)d).UpdateTurning()));

        private readonly RotateTransform rotation = new RotateTransform();

        public ProgressRing()
        {
            RenderTransform = rotation;
            RenderTransformOrigin = new Point(0.5, 0.5);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        private void UpdateTurning()
        {
            // A null animation removes the running one, so the angle falls back to its base value
            // of 0, and a new animation starts over from 0.
            rotation.BeginAnimation(RotateTransform.AngleProperty, IsActive
                ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever }
                : null);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The line width is an eighth of the shorter side, at least 1: a 40 by 40 control gets
            // thickness 5 and radius (40 - 5) / 2 = 17.5, so the stroke's outer edge just touches
            // the bounds.
            double thickness = Math.Max(1, Math.Min(ActualWidth, ActualHeight) / 8);
            double radius = (Math.Min(ActualWidth, ActualHeight) - thickness) / 2;
            // A 1 by 1 control gets thickness 1 and radius 0, so nothing is drawn.
            if (!IsActive || radius <= 0)
                return;

            // Three quarters of a circle, from the top clockwise to the left.
            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            var figure = new PathFigure { StartPoint = new Point(center.X, center.Y - radius) };
            // The large-arc flag is set because the clockwise sweep from the top to the left spans
            // 270 degrees.
            figure.Segments.Add(new ArcSegment(new Point(center.X - radius, center.Y), new Size(radius, radius), 0, true, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            // The pen is built anew at each render from the current Foreground and thickness.
            drawingContext.DrawGeometry(null, new Pen(Foreground, thickness) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round }, geometry);
        }
    }
}
