/*
 * Expander that replaces instant expand and collapse with animations. On expand, it shows the
 * clipping border, slides the header part down from one header-height above into place while
 * fading it in, and grows the border's Height from 0 to the header's measured height. On collapse,
 * the same steps run in reverse and the border is hidden once its height reaches 0. In both cases
 * the arrow rotates between 0 and -180 degrees. Template parts are looked up in OnApplyTemplate
 * and the arrow's rotation is created when the arrow loads, so both animated handlers rely on
 * layout having happened and return early until IsLoaded.
 */
namespace MaterialDalronexDesign
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Expander whose header slides up and fades while the clipping border's height animates and
    /// the arrow rotates.
    /// </summary>
    public class MaterialExpander : Expander
    {
        private readonly string _buttonPartName = "ExpanderToggleButton";
        private readonly string _arrowPartName = "Arrow";
        private readonly string _containerPartName = "PART_Container";
        private readonly string _clippingBorderPartName = "ClippingBorder";

        /// <summary>
        /// Duration in milliseconds shared by every slide, fade, height and rotation animation in
        /// this class.
        /// </summary>
        private int _animationDuration = Declaration.AnimationDuration;

        /// <summary>
        /// Created in OnArrowLoaded; its Angle is 0 when collapsed and -180 when expanded, and both
        /// handlers animate it.
        /// </summary>
        private RotateTransform _rotateTransform;

        static MaterialExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialExpander), new FrameworkPropertyMetadata(typeof(MaterialExpander)));
        }

        public MaterialExpander()
        {
            Expanded += OnExpanded;
            Collapsed += OnCollapsed;
            // Loaded reuses OnExpandedChanged to set the border's initial visibility without
            // animation, because the animated handlers do nothing before the control is loaded.
            Loaded += OnExpandedChanged;
        }

        private FrameworkElement _button;

        private FrameworkElement _arrow;

        private RowDefinition _contentRow;

        private Border _clippingBorder;

        public static readonly DependencyProperty ExpanderArrowBrushProperty = DependencyProperty.Register(
            "ExpanderArrowBrush", typeof(Brush), typeof(MaterialExpander), new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Gets or sets brush for arrow.
        /// </summary>
        public Brush ExpanderArrowBrush
        {
            get => (Brush)GetValue(ExpanderArrowBrushProperty);
            set => SetValue(ExpanderArrowBrushProperty, value);
        }

        public static readonly DependencyProperty ClippingBorderPaddingProperty = DependencyProperty.Register(
            "ClippingBorderPadding", typeof(Thickness), typeof(MaterialExpander), new PropertyMetadata(new Thickness()));

        public Thickness ClippingBorderPadding
        {
            get => (Thickness) GetValue(ClippingBorderPaddingProperty);
            set => SetValue(ClippingBorderPaddingProperty, value);
        }

        public static readonly DependencyProperty ArrowDockProperty = DependencyProperty.Register(
            "ArrowDock", typeof(Dock), typeof(MaterialExpander), new PropertyMetadata(Dock.Right));

        public Dock ArrowDock
        {
            get => (Dock) GetValue(ArrowDockProperty);
            set => SetValue(ArrowDockProperty, value);
        }

        private void OnCollapsed(object sender, RoutedEventArgs e)
        {
            // Before loading, the template parts and their sizes are not ready, so the state
            // changes without animation and the Loaded handler applies the matching visibility.
            if (!IsLoaded) return;

            // A fresh transform at 0 gives the slide a known start; the animation has no From, so
            // it runs from 0 to minus the header height, e.g. a 40 px header ends at -40.
            _button.RenderTransform = new TranslateTransform(0, 0);
            var animation = new DoubleAnimation(-_button.ActualHeight, TimeSpan.FromMilliseconds(_animationDuration))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn }
            };
            _button.RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation);

            _button.AnimateOpacity(_animationDuration, 1, 0, new ExponentialEase { EasingMode = EasingMode.EaseIn }, FillBehavior.HoldEnd);

            // The default HoldEnd keeps Height pinned at 0 after the animation ends, and the
            // Completed handler then collapses the border.
            var containerAnimation = new DoubleAnimation(_clippingBorder.ActualHeight, 0, TimeSpan.FromMilliseconds(_animationDuration))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn }
            };

            containerAnimation.Completed += OnCollapsedAnimationCompleted;
            _clippingBorder.BeginAnimation(FrameworkElement.HeightProperty, containerAnimation);

            var arrowAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(_animationDuration))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };
            _rotateTransform.BeginAnimation(RotateTransform.AngleProperty, arrowAnimation);
            
            // Expanded and Collapsed bubble, so marking them handled stops a nested expander's
            // event from also running an enclosing MaterialExpander's animations.
            e.Handled = true;
        }

        private void OnExpanded(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded) return;

            _clippingBorder.Visibility = Visibility.Visible;
            // Measuring with unbounded space gives the header its natural height even though the
            // border around it has no height yet.
            _button.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            var clippingBorderTransform = new TranslateTransform();
            _button.RenderTransform = clippingBorderTransform;
            var animation = new DoubleAnimation(-_button.DesiredSize.Height, 0, TimeSpan.FromMilliseconds(_animationDuration))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
            };
            clippingBorderTransform.BeginAnimation(TranslateTransform.YProperty, animation);

            _button.AnimateOpacity(_animationDuration, 0, 1, new ExponentialEase { EasingMode = EasingMode.EaseOut }, FillBehavior.HoldEnd);

            // Stop drops the animated value at the end, so the Height falls back to the local
            // value, which the Completed handler sets to Auto.
            var containerAnimation = new DoubleAnimation(0, _button.DesiredSize.Height, TimeSpan.FromMilliseconds(_animationDuration))
            {
                FillBehavior = FillBehavior.Stop
            };
            containerAnimation.Completed += OnExpandedAnimationCompleted;
            _clippingBorder.BeginAnimation(FrameworkElement.HeightProperty, containerAnimation);

            // With no From, the rotation starts at the current angle, so expanding partway through
            // a collapse turns smoothly from wherever the arrow is.
            var arrowAnimation = new DoubleAnimation(-180, TimeSpan.FromMilliseconds(_animationDuration))
            {
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
            };
            _rotateTransform.BeginAnimation(RotateTransform.AngleProperty, arrowAnimation);

            e.Handled = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _button = GetTemplateChild(_buttonPartName) as FrameworkElement;
            _arrow = GetTemplateChild(_arrowPartName) as FrameworkElement;
            _clippingBorder = GetTemplateChild(_clippingBorderPartName) as Border;

            if (_arrow != null)
            {
                _arrow.Loaded += new RoutedEventHandler(OnArrowLoaded);
            }
        }

        /// <summary>
        /// Leaving this empty skips the base class handling of left-button presses on the control
        /// itself.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Empty for the same reason as the override above, covering the preview phase of the
        /// press.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Sets the border's visibility directly from IsExpanded with no animation; the null check
        /// covers a template without a ClippingBorder part.
        /// </summary>
        private void OnExpandedChanged(object sender, RoutedEventArgs e)
        {
            if (_clippingBorder != null)
                _clippingBorder.Visibility = IsExpanded ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnCollapsedAnimationCompleted(object sender, EventArgs e)
        {
            _clippingBorder.Visibility = Visibility.Collapsed;
        }

        private void OnExpandedAnimationCompleted(object sender, EventArgs e)
        {
            // for correct content resizing
            _clippingBorder.Height = double.NaN;
        }

        private void OnArrowLoaded(object sender, RoutedEventArgs e)
        {
            // The pivot is the arrow's centre, e.g. (12, 12) for a 24x24 arrow, which needs sizes
            // that exist only after loading; the starting angle matches the current expanded
            // state.
            _rotateTransform = new RotateTransform(IsExpanded ? -180 : 0, _arrow.ActualWidth / 2, _arrow.ActualHeight / 2);
            _arrow.RenderTransform = _rotateTransform;
        }
    }
}
