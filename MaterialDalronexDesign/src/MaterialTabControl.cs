/*
 * Extends the WPF tab control with three animations: a marker rectangle that slides under the
 * selected header, a fade-and-slide transition when the shown content changes, and a grow-in for
 * newly created tabs. The styling values are dependency properties registered in the static
 * constructor and read by the template and the animation code. The marker rectangle is looked up
 * when the template is applied. Once the control is loaded, it subscribes to its own selection
 * event, which moves the marker to the selected header's layout slot. The overridden selection
 * hook holds back the base update until the old content has slid out, then slides the new content
 * in. MoveItem and the marker setters let the moving-items extension reposition the marker
 * directly.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ItemsControlWithMovingElements;

namespace MaterialDalronexDesign {
    public class MaterialTabControl : TabControl, IMaterialItemsControl {
        /// <summary>
        /// Backing fields for the styling properties; they are assigned in the static constructor
        /// rather than inline.
        /// </summary>
        public static readonly DependencyProperty SelectionSwitchAnimDurationMsProperty;
        public static readonly DependencyProperty SelectionMarkerBrushProperty;
        public static readonly DependencyProperty IsContentSwitchAnimatedProperty;
        public static readonly DependencyProperty HeaderBackgroundBrushProperty;
        public static readonly DependencyProperty ContentBackgroundBrushProperty;
        public static readonly DependencyProperty HeaderSeparatorBrushProperty;
        public static readonly DependencyProperty HeaderCornerRadiusProperty;
        public static readonly DependencyProperty SelectionMarkerSizeProperty;
        public static readonly DependencyProperty EnableTabCreationAnimationProperty;

        static MaterialTabControl() {
            // Points the default style key at this type, so the control picks up the style defined
            // for it instead of the plain TabControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialTabControl), new FrameworkPropertyMetadata(typeof(MaterialTabControl)));
            HeaderCornerRadiusProperty = DependencyProperty.Register("HeaderCornerRadius", typeof(Thickness), typeof(MaterialTabControl), new PropertyMetadata(default(Thickness)));
            SelectionMarkerSizeProperty = DependencyProperty.Register("SelectionMarkerSize", typeof(Double), typeof(MaterialTabControl), new PropertyMetadata(4.0));
            EnableTabCreationAnimationProperty = DependencyProperty.Register("EnableTabCreationAnimation", typeof(Boolean), typeof(MaterialTabControl), new PropertyMetadata(true));
            // The 300 ms default sets the length of every marker slide in AnimateSelectionMarker.
            SelectionSwitchAnimDurationMsProperty = DependencyProperty.Register("SelectionSwitchAnimDurationMs", typeof(Int32), typeof(MaterialTabControl), new PropertyMetadata(300));
            SelectionMarkerBrushProperty = DependencyProperty.Register("SelectionMarkerBrush", typeof(Brush), typeof(MaterialTabControl), new PropertyMetadata(Brushes.LightGray));
            IsContentSwitchAnimatedProperty = DependencyProperty.Register("IsContentSwitchAnimated", typeof(Boolean), typeof(MaterialTabControl), new PropertyMetadata(true));
            HeaderBackgroundBrushProperty = DependencyProperty.Register("HeaderBackgroundBrush", typeof(Brush), typeof(MaterialTabControl), new PropertyMetadata(null));
            ContentBackgroundBrushProperty = DependencyProperty.Register("ContentBackgroundBrush", typeof(Brush), typeof(MaterialTabControl), new PropertyMetadata(null));
            HeaderSeparatorBrushProperty = DependencyProperty.Register("HeaderSeparatorBrush", typeof(Brush), typeof(MaterialTabControl), new PropertyMetadata(null));
        }

        /// <summary>
        /// Looked up again on each access, so it returns null whenever the applied template lacks a
        /// ContentPresenter with this name.
        /// </summary>
        private ContentPresenter SelectedContentHostElement => GetTemplateChild("PART_SelectedContentHost") as ContentPresenter;

        public bool EnableTabCreationAnimation {
            get => (bool) GetValue(EnableTabCreationAnimationProperty);
            set => SetValue(EnableTabCreationAnimationProperty, value);
        }

        public double SelectionMarkerSize {
            get => (double) GetValue(SelectionMarkerSizeProperty);
            set => SetValue(SelectionMarkerSizeProperty, value);
        }


        public int SelectionSwitchAnimDurationMs {
            get => (int) GetValue(SelectionSwitchAnimDurationMsProperty);
            set => SetValue(SelectionSwitchAnimDurationMsProperty, value);
        }

        public Brush SelectionMarkerBrush {
            get => (Brush) GetValue(SelectionMarkerBrushProperty);
            set => SetValue(SelectionMarkerBrushProperty, value);
        }

        public bool IsContentSwitchAnimated {
            get => (bool) GetValue(IsContentSwitchAnimatedProperty);
            set => SetValue(IsContentSwitchAnimatedProperty, value);
        }

        public Brush HeaderBackgroundBrush {
            get => (Brush) GetValue(HeaderBackgroundBrushProperty);
            set => SetValue(HeaderBackgroundBrushProperty, value);
        }

        public Brush ContentBackgroundBrush {
            get => (Brush) GetValue(ContentBackgroundBrushProperty);
            set => SetValue(ContentBackgroundBrushProperty, value);
        }

        public Brush HeaderSeparatorBrush {
            get => (Brush) GetValue(HeaderSeparatorBrushProperty);
            set => SetValue(HeaderSeparatorBrushProperty, value);
        }

        public Thickness HeaderCornerRadius {
            get => (Thickness) GetValue(HeaderCornerRadiusProperty);
            set => SetValue(HeaderCornerRadiusProperty, value);
        }

        /// <summary>
        /// Found in OnApplyTemplate. While it is null, the marker-positioning methods return early.
        /// </summary>
        private Rectangle _selectionMarker;

        /// <summary>
        /// Serves two roles: a horizontal offset in pixels for headers that are not yet loaded, and
        /// Shake's fallback duration in milliseconds.
        /// </summary>
        private const int SHIFT_X = 150;

        /// <summary>
        /// Starts at 0, so the first animated change always slides. The animated branch only runs
        /// while this is not -1.
        /// </summary>
        private int _prevSelectedIndex;

        /// <summary>
        /// Set only for the span of the extension's MoveItem call.
        /// </summary>
        private bool _retriggerEvents;

        public MaterialTabControl() { }

        protected override void OnInitialized(EventArgs e) {
            base.OnInitialized(e);
            // Loaded is subscribed here, not in the constructor, so the handler is attached once
            // the control has been initialised.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            // The selection handler is attached only after load, so selection changes made during
            // initial setup do not start marker animations.
            SelectionChanged += OnSelectionChanged;
            SetSelectionMarker();
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // The marker is optional; a template without this part simply gets no marker
            // behaviour.
            _selectionMarker = GetTemplateChild("PART_SelectionMarker") as Rectangle;

            if (_selectionMarker == null)
                return;

            // The marker is positioned by its left or top margin, so it is anchored to that edge.
            // Dock.Right changes neither alignment.
            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
                _selectionMarker.HorizontalAlignment = HorizontalAlignment.Left;
            else if (TabStripPlacement == Dock.Left)
                _selectionMarker.VerticalAlignment = VerticalAlignment.Top;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, Object item) {
            base.PrepareContainerForItemOverride(element, item);

            // The selected tab's container may not be laid out yet, so the marker is positioned
            // once that container finishes loading.
            if (Equals(item, SelectedItem)) {
                GetSelectedTabItem().Loaded += OnSelectedTabItemLoaded;
            }
        }

        private void OnSelectedTabItemLoaded(object sender, RoutedEventArgs e) {
            // The handler detaches itself so the marker is placed only on the first load of that
            // container.
            SetSelectionMarker();
            (sender as FrameworkElement).Loaded -= OnSelectedTabItemLoaded;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            // The sign picks the slide direction: positive moves the old content left and brings
            // the new content in from the right.
            int shiftX;
            // Wraps the base call so it can run later from the completion callback of the exit
            // animation.
            void OnSelectionChangedCallBack() => base.OnSelectionChanged(e);

            // Animation needs a loaded control with a template content host, the feature switched
            // on, and a real previous selection. In every other case the base handler runs at
            // once.
            if (IsLoaded && IsContentSwitchAnimated && _prevSelectedIndex != -1) {
                // Selection cleared to -1 means there is nothing to slide in, so the base handler
                // runs at once and the previous index stays unchanged.
                if (SelectedIndex == -1) {
                    OnSelectionChangedCallBack();
                    return;
                }

                // Example: going from index 1 to 3 gives 1 - 3 = -2 < 0, so shiftX is 50. The old
                // content slides from 0 to -50, and the new content enters from +100 back to 0.
                shiftX = _prevSelectedIndex - SelectedIndex < 0 ? 50 : -50;

                // Fades the outgoing content over 75 ms and holds it invisible, so the content
                // swap made by the base call is not seen.
                SelectedContentHostElement.AnimateOpacity(75, 1.0, 0.0, new ExponentialEase {
                    EasingMode = EasingMode.EaseIn
                }, FillBehavior.HoldEnd);

                // The exit slide lasts as long as the fade. Its completion is the only point where
                // the base handler runs on this path.
                Shake(SelectedContentHostElement, 0, -shiftX, OnShakeCompleted, 75, EasingMode.EaseOut);
                
                // Starts the new content at twice the exit offset on the opposite side, then
                // slides and fades it in over 150 ms, double the exit time.
                void OnShakeCompleted() {
                    OnSelectionChangedCallBack();
                    Shake(SelectedContentHostElement, 2 * shiftX, 0, null, 150, EasingMode.EaseOut);
                    SelectedContentHostElement.AnimateOpacity(150, 0.0, 1.0, new ExponentialEase {
                        EasingMode = EasingMode.EaseOut
                    }, FillBehavior.HoldEnd);
                }
            }
            else {
                base.OnSelectionChanged(e);
            }

            // Recorded straight away, before the deferred base call runs, so a second change
            // during the exit compares against the newest index.
            _prevSelectedIndex = SelectedIndex;
        }

        /// <summary>
        /// Sets the marker instantly with no animation. It is used at load time, when there is no
        /// previous position to slide from.
        /// </summary>
        private void SetSelectionMarker() {
            if (_selectionMarker == null || SelectedItem == null)
                return;

            var header = GetSelectedTabItem();

            if (header == null)
                return;

            // The layout slot is the header's rectangle as placed by its panel, so its left or top
            // edge becomes the marker's offset.
            var bounds = LayoutInformation.GetLayoutSlot(header);

            // Horizontal strips copy the slot's left edge and width. A left strip copies its top
            // edge and height. Dock.Right leaves the marker as it is.
            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom) {
                _selectionMarker.Margin = new Thickness(bounds.Left, 0, 0, 0);
                _selectionMarker.Width = bounds.Width;
            }
            else if (TabStripPlacement == Dock.Left) {
                _selectionMarker.Margin = new Thickness(0, bounds.Top, 0, 0);
                _selectionMarker.Height = bounds.Height;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (_selectionMarker == null || SelectedItem == null)
                return;
            var selectedTabItem = GetSelectedTabItem();

            if (selectedTabItem == null)
                return;

            // An already loaded header has a valid layout slot, so the marker can slide to it
            // straight away.
            if (selectedTabItem.IsLoaded) {
                AnimateSelectionMarker();
            }
            else {
                // A header that is not loaded yet is a newly created tab. It gets this offset
                // before its first layout.
                selectedTabItem.LayoutTransform = new TranslateTransform(-SHIFT_X, 0);

                // While the extension reports an item move, the new container only needs the
                // marker moved. Otherwise the tab first grows in, and the marker slides once that
                // finishes.
                if (ItemsControlExentensions.GetIsMovingItem(this))
                    selectedTabItem.Loaded += (s, args) => AnimateSelectionMarker();
                else
                    selectedTabItem.Loaded += (s, args) => AnimateTabCreation(selectedTabItem, () => AnimateSelectionMarker());
            }
        }

        public void AnimateSelectionMarker(Rect bounds = default) {
            try {
                // A passed Rect equal to default (all zeros) counts as absent, and the selected
                // header's current slot is used instead.
                var curBounds = bounds != default(Rect) ? bounds : LayoutInformation.GetLayoutSlot(GetSelectedTabItem());
                if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom) {
                    // FillBehavior.Stop removes the animated margin when the animation ends. The
                    // Completed handler then writes the final margin as the local value, so the
                    // marker stays in place.
                    var marginAnimation = new ThicknessAnimation {
                        To = new Thickness(curBounds.Left, 0, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase {
                            EasingMode = EasingMode.EaseInOut
                        },
                        FillBehavior = FillBehavior.Stop
                    };

                    marginAnimation.Completed += (s, e) => _selectionMarker.Margin = new Thickness(curBounds.Left, 0, 0, 0);

                    // Left at the default fill behaviour, so the final width is held by the
                    // animation rather than written back.
                    var widthAnimation = new DoubleAnimation {
                        To = curBounds.Width,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase {
                            EasingMode = EasingMode.EaseInOut
                        }
                    };

                    // An unset (Auto) width reports NaN, so the animation is given an explicit
                    // start of 0.
                    if (double.IsNaN(_selectionMarker.Width))
                        widthAnimation.From = 0.0;

                    _selectionMarker.BeginAnimation(FrameworkElement.MarginProperty, marginAnimation);

                    // The width animation starts only when both the target width and the marker's
                    // current width are numbers.
                    if (!double.IsNaN(curBounds.Width) && !double.IsNaN(_selectionMarker.Width))
                        _selectionMarker.BeginAnimation(FrameworkElement.WidthProperty, widthAnimation);
                }
                else {
                    // Every placement other than Top or Bottom, including Right, takes this
                    // vertical path using the slot's top edge and height.
                    var marginAnimation = new ThicknessAnimation {
                        To = new Thickness(0, curBounds.Top, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase {
                            EasingMode = EasingMode.EaseInOut
                        },
                        FillBehavior = FillBehavior.Stop
                    };

                    marginAnimation.Completed += (s, e) => _selectionMarker.Margin = new Thickness(0, curBounds.Top, 0, 0);

                    var heightAnimation = new DoubleAnimation {
                        To = curBounds.Height,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase {
                            EasingMode = EasingMode.EaseInOut
                        }
                    };

                    if (double.IsNaN(_selectionMarker.Height))
                        heightAnimation.From = 0.0;

                    _selectionMarker.BeginAnimation(FrameworkElement.MarginProperty, marginAnimation);

                    if (!double.IsNaN(curBounds.Height) && !double.IsNaN(_selectionMarker.Height))
                        _selectionMarker.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Grows a new tab from zero to its measured size by animating MaxWidth or MaxHeight;
        /// returns null when creation animation is off, after running the completion action.
        /// </summary>
        private AnimationTimeline AnimateTabCreation(TabItem tabItem, Action onCompletedAction = null) {
            // With the feature off, the follow-up action still runs synchronously, so the marker
            // animation is not skipped.
            if (!EnableTabCreationAnimation) {
                onCompletedAction?.Invoke();
                return null;
            }

            var trans = new TranslateTransform();
            // Replaces whatever render transform the tab had with an identity translation.
            tabItem.RenderTransform = trans;

            AnimationTimeline anim = null;
            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom) {
                // Growing MaxWidth from 0 to the measured ActualWidth reveals the tab without
                // changing its natural size. Example: a 120-pixel tab is clipped to 0 at first and
                // reaches 120 after 300 ms.
                anim = new DoubleAnimation {
                    From = 0.0,
                    To = tabItem.ActualWidth,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase {
                        EasingMode = EasingMode.EaseOut
                    },
                    FillBehavior = FillBehavior.Stop
                };

                // Once the animation stops, MaxWidth is set to infinity so the tab can resize
                // freely later. Only then does the follow-up action run.
                anim.Completed += (s, e) => {
                    tabItem.MaxWidth = double.PositiveInfinity;
                    onCompletedAction?.Invoke();
                };

                tabItem.BeginAnimation(FrameworkElement.MaxWidthProperty, anim);
            }
            else if (TabStripPlacement == Dock.Left) {
                // Left placement uses the same grow-in on height. For Dock.Right no animation
                // starts and null is returned.
                anim = new DoubleAnimation {
                    From = 0.0,
                    To = tabItem.ActualHeight,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase {
                        EasingMode = EasingMode.EaseOut
                    },
                    FillBehavior = FillBehavior.Stop
                };

                anim.Completed += (s, e) => {
                    tabItem.MaxHeight = double.PositiveInfinity;
                    onCompletedAction?.Invoke();
                };

                tabItem.BeginAnimation(FrameworkElement.MaxHeightProperty, anim);
            }

            return anim;
        }

        public TabItem GetSelectedTabItem() {
            // Returns null when no container has been generated for the selected item or the
            // container is not a TabItem.
            return ItemContainerGenerator.ContainerFromItem(SelectedItem) as TabItem;
        }

        public void MoveItem(int fromIndex, int toIndex, Rect finalSlotBounds) {
            // The flag is raised for the duration of the extension call and cleared after it
            // returns.
            _retriggerEvents = true;
            ItemsControlExentensions.MoveItem(this, fromIndex, toIndex, finalSlotBounds);
            _retriggerEvents = false;
        }

        public void ShiftSelectionMarker(double dx, double dy) {
            // Adds the offsets to the marker's current left and top margin and resets right and
            // bottom to 0. It requires the marker part to have been found.
            _selectionMarker.Margin = new Thickness(_selectionMarker.Margin.Left + dx, _selectionMarker.Margin.Top + dy, 0, 0);
        }
        
        public void SetSelectionMarkerMargin(double left, double top) {
            // Sets an absolute margin, replacing the marker's current position outright.
            _selectionMarker.Margin = new Thickness(left, top, 0, 0);
        }

        private void Shake(UIElement element, double from, double to, Action onCompleted = null, int duration = 0, EasingMode easingMode = EasingMode.EaseInOut) {
            // Each call installs a fresh translation starting at the given offset, which discards
            // any slide still running on the element.
            var trans = new TranslateTransform(from, 0);
            element.RenderTransform = trans;
            
            // A duration of 0 falls back to SHIFT_X, that is 150 ms.
            var anim = new DoubleAnimation(to, TimeSpan.FromMilliseconds(duration != 0 ? duration : SHIFT_X)) {
                EasingFunction = new ExponentialEase {
                    EasingMode = easingMode
                }
            };
            if (onCompleted != null) {
                anim.Completed += (s, e) => onCompleted();
            }

            // Only the X offset is animated, and it holds its final value, so the element rests at
            // the target offset.
            trans.BeginAnimation(TranslateTransform.XProperty, anim);

        }
    }
}
