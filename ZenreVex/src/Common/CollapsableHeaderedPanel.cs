/*
 * Implements a headered panel that collapses sideways to the width of its arrow part and expands
 * back to its MaxWidth, animating the width, the content's opacity and the arrow's rotation.
 * OnApplyTemplate finds the content and arrow parts; once the control has loaded, it builds the
 * arrow's rotation and applies the starting IsCollapsed state without animation. Later changes to
 * IsCollapsed pass through the property callback into AnimateCollapsing. Its completion actions
 * then rotate the arrow to angles chosen by GetRotateDegree. The parts and the rotation are shared
 * state that exists only after Loaded, so the callback ignores changes made before then.
 */
#pragma warning disable 414, 3021, 168

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.Common {
    public class CollapsableHeaderedPanel : HeaderedContentControl {
        private const string PartDownArrow = "PART_DownArrow";
        private const string PartContent = "PART_Content";

        /// <summary>
        /// Template parts found by name in OnApplyTemplate. Each is null when the template lacks
        /// the part or the part is not a FrameworkElement, and the methods below use them without a
        /// null check.
        /// </summary>
        private FrameworkElement _content;
        private FrameworkElement _downArrow;

        /// <summary>
        /// Created in the Loaded handler and set as the arrow's RenderTransform.
        /// AnimateCollapsableHeaderedPanelDownArrow animates its angle, so the arrow can only be
        /// animated after Loaded has run.
        /// </summary>
        private RotateTransform _rotateTransform;

        /// <summary>
        /// Defaults to expanded; every change is routed through OnIsCollapsedChangedCallBack.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(false, OnIsCollapsedChangedCallBack));

        public static readonly DependencyProperty CollapsingDirectionProperty =
            DependencyProperty.Register("CollapsingDirection", typeof(CollapsingDirections),
                typeof(CollapsableHeaderedPanel), new PropertyMetadata(CollapsingDirections.RightToLeft));

        /// <summary>
        /// Milliseconds shared by the width, opacity and arrow animations.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationMsProperty =
            DependencyProperty.Register("AnimationDurationMs", typeof(int), typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(300)
            );

        public static readonly DependencyProperty SwitchIsCollapsedCommandProperty =
            DependencyProperty.Register("SwitchIsCollapsedCommand", typeof(ICommand),
                typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(null));

        /// <summary>
        /// The NaN default leaves the header height to WPF auto sizing.
        /// </summary>
        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.Register("HeaderHeight", typeof(double), typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty IsCollapseDialogVisibleProperty =
            DependencyProperty.Register("IsCollapseDialogVisible", typeof(bool), typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(true));

        public bool IsCollapsed {
            get { return (bool) GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public CollapsingDirections CollapsingDirection {
            get { return (CollapsingDirections) GetValue(CollapsingDirectionProperty); }
            set { SetValue(CollapsingDirectionProperty, value); }
        }

        public int AnimationDurationMs {
            get { return (int) GetValue(AnimationDurationMsProperty); }
            set { SetValue(AnimationDurationMsProperty, value); }
        }

        public ICommand SwitchIsCollapsedCommand {
            get { return (ICommand) GetValue(SwitchIsCollapsedCommandProperty); }
            set { SetValue(SwitchIsCollapsedCommandProperty, value); }
        }

        public Brush HeaderBackground {
            get { return (Brush) GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public double HeaderHeight {
            get { return (double) GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public bool IsCollapseDialogVisible {
            get { return (bool) GetValue(IsCollapseDialogVisibleProperty); }
            set { SetValue(IsCollapseDialogVisibleProperty, value); }
        }

        private static void OnIsCollapsedChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            var control = obj as CollapsableHeaderedPanel;

            // Before Loaded the parts and the rotation are not ready. The Loaded handler applies
            // the current value directly instead of animating it.
            if (control == null || !control.IsLoaded) {
                return;
            }

            control.AnimateCollapsing((bool) e.NewValue);
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            _content = GetTemplateChild(PartContent) as FrameworkElement;
            _downArrow = GetTemplateChild(PartDownArrow) as FrameworkElement;

            // Deferred to Loaded because the arrow's ActualWidth and ActualHeight are only
            // measured after layout, and both the rotation centre and the collapsed width depend
            // on them.
            Loaded += (sender, args) => {
                var isHorizontal = CollapsingDirection == CollapsingDirections.LeftToRight ||
                                   CollapsingDirection == CollapsingDirections.RightToLeft;
                // Pivots around the arrow's centre. Vertical directions start at angle 0 because
                // GetRotateDegree throws for them; for example, RightToLeft while collapsed starts
                // at 270 degrees.
                _rotateTransform = new RotateTransform(isHorizontal ? GetRotateDegree(IsCollapsed) : 0,
                                       _downArrow.ActualWidth / 2, _downArrow.ActualHeight / 2);

                _downArrow.RenderTransform = _rotateTransform;

                // A collapsed start hides the content and shrinks the panel to the arrow width; an
                // expanded start uses MaxWidth.
                if (IsCollapsed) {
                    _content.Opacity = 0;
                    Width = _downArrow.ActualWidth;
                }
                else Width = MaxWidth;
            };
        }

        public void AnimateCollapsing(bool shouldBecomeCollapsed) {
            // Only LeftToRight and RightToLeft are animated. For other directions a collapse
            // request changes nothing, while an expand request still shows the content and sets
            // its width.
            if (shouldBecomeCollapsed) {
                if (CollapsingDirection == CollapsingDirections.LeftToRight ||
                    CollapsingDirection == CollapsingDirections.RightToLeft) {
                    // Pins the content to its current width so it keeps its layout while the panel
                    // narrows around it.
                    _content.Width = _content.ActualWidth;
                    // Runs after the width animation ends: rotates the arrow to its collapsed
                    // angle, then removes the content from layout.
                    Action onEnded = (() => {
                        AnimateCollapsableHeaderedPanelDownArrow(true);
                        Width = ActualWidth;
                        _content.Visibility = Visibility.Collapsed;
                    });

                    // Shrinks from the current width to two units wider than the arrow, e.g. from
                    // 250 to 22 for a 20-wide arrow; HoldEnd keeps that end value after the
                    // animation completes.
                    this.AnimateDouble(WidthProperty, ActualWidth, _downArrow.ActualWidth + 2, AnimationDurationMs,
                        onEnded,
                        new ExponentialEase {EasingMode = EasingMode.EaseInOut}, FillBehavior.HoldEnd, 0);

                    _content.AnimateOpacity(0, AnimationDurationMs, new ExponentialEase {EasingMode = EasingMode.EaseIn},
                        FillBehavior.HoldEnd, null, 0);
                }
            }
            else {
                // Shown and given MaxWidth before the animation starts, so the content is laid out
                // at full width while the panel widens.
                _content.Visibility = Visibility.Visible;
                _content.Width = MaxWidth;

                if (CollapsingDirection == CollapsingDirections.LeftToRight ||
                    CollapsingDirection == CollapsingDirections.RightToLeft) {
                    // Captured now so that the completion action restores this same value.
                    var maxWidthBuf = MaxWidth;

                    var d = new Action(() => {
                        // Returns the content to auto width once the panel has reached full width.
                        _content.Width = double.NaN;

                        AnimateCollapsableHeaderedPanelDownArrow(false);
                        MaxWidth = maxWidthBuf;
                        Width = maxWidthBuf;
                    });
                    // FillBehavior.Stop releases Width when the animation ends, so the completion
                    // action's assignment is what leaves the panel at full width.
                    this.AnimateDouble(WidthProperty, ActualWidth, MaxWidth, AnimationDurationMs, d,
                    new ExponentialEase {EasingMode = EasingMode.EaseInOut}, FillBehavior.Stop, 0);

                    _content.AnimateOpacity(1, AnimationDurationMs, new ExponentialEase {EasingMode = EasingMode.EaseOut},
                        FillBehavior.HoldEnd, null, 0);
                }
            }
        }

        /// <summary>
        /// The collapsed and expanded angles are 180 degrees apart and mirrored between the two
        /// horizontal directions: LeftToRight gives 90 collapsed and 270 expanded, RightToLeft the
        /// reverse. Any other direction throws NotSupportedException.
        /// </summary>
        private double GetRotateDegree(bool isCollapsed) {
            if (CollapsingDirection == CollapsingDirections.LeftToRight) {
                if (isCollapsed) {
                    return 90;
                }

                return 270;
            }

            if (CollapsingDirection == CollapsingDirections.RightToLeft) {
                if (isCollapsed) {
                    return 270;
                }

                return 90;
            }

            throw new NotSupportedException();
        }

        private void AnimateCollapsableHeaderedPanelDownArrow(bool isCollapsed) {
            // With no From value, the rotation starts from the transform's current angle,
            // including one left by an earlier animation that has not finished.
            var animation = new DoubleAnimation(GetRotateDegree(isCollapsed),
                TimeSpan.FromMilliseconds(AnimationDurationMs)) {
                EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseInOut}
            };

            // Needs _rotateTransform, which the Loaded handler creates.
            _rotateTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
        }
    }
}
