namespace MaterialDalronexDesign.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Busy indicator of unknown length: an open ring that keeps turning while it is on screen.
    /// </summary>
    public class MaterialProgressRing : FrameworkElement
    {
        private const double Diameter = 40;
        private const double RingThickness = 4;
        private const int TurnDurationMs = 1000;

        private static readonly Pen RingPen = CreateRingPen();

        private readonly RotateTransform _rotation = new RotateTransform();

        public MaterialProgressRing()
        {
            RenderTransform = _rotation;
            RenderTransformOrigin = new Point(0.5, 0.5);

            // The turning runs only while the ring is in a visual tree, so a ring that was taken
            // away leaves no animation behind.
            Loaded += (s, e) => _rotation.BeginAnimation(RotateTransform.AngleProperty,
                new DoubleAnimation(0, 360, TimeSpan.FromMilliseconds(TurnDurationMs)) { RepeatBehavior = RepeatBehavior.Forever });
            Unloaded += (s, e) => _rotation.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(Math.Min(Diameter, availableSize.Width), Math.Min(Diameter, availableSize.Height));
        }

        /// <summary>
        /// Three quarters of a circle, from the top clockwise to the left, centred in the space the
        /// layout gives.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            double radius = (Math.Min(Math.Min(ActualWidth, ActualHeight), Diameter) - RingThickness) / 2;
            if (radius <= 0)
                return;

            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            var figure = new PathFigure { StartPoint = new Point(center.X, center.Y - radius) };
            figure.Segments.Add(new ArcSegment(new Point(center.X - radius, center.Y), new Size(radius, radius), 0,
                true, SweepDirection.Clockwise, true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            drawingContext.DrawGeometry(null, RingPen, geometry);
        }

        private static Pen CreateRingPen()
        {
            var pen = new Pen(new SolidColorBrush(Color.FromRgb(0x21, 0x96, 0xF3)), RingThickness)
            {
                StartLineCap = PenLineCap.Round,
                EndLineCap = PenLineCap.Round
            };
            pen.Freeze();
            return pen;
        }
    }
}
