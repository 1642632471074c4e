/*
 * A WPF control that plays one seat's animations in the hand replayer. It reacts to events raised
 * by its ReplayerSeatViewModel. The view model arrives through DataContext; handlers are attached
 * again on Loaded and removed on Unloaded. Each event moves chip stacks from the seat or the pot
 * toward their resting place, or back, mostly through AnimateTranslate. Other events fade cards,
 * the action label or the seat shadow. Some completion callbacks write amounts back into the view
 * model, so the stack's numbers change only once the motion has ended.
 */
using Common;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatView : UserControl
    {
        /// <summary>
        /// Duration in milliseconds of every AnimateTranslate motion and of the fade that runs with
        /// it.
        /// </summary>
        public int ChipsAnimationDurationMs = 750;
        /// <summary>
        /// Length of the card fade-out on fold and the fade-in on reveal.
        /// </summary>
        public int FoldAnimationDurationMs = 750;
        /// <summary>
        /// Used twice per action: once for the label fade-in and once for its fade-out.
        /// </summary>
        public int ActionAnimationDurationMs = 300;
        /// <summary>
        /// Time the shadow takes to grow or shrink when the seat's active state changes.
        /// </summary>
        public int IsActiveAnimationDurationMs = 300;
        public int ChipsFromPotAtSdAnimDelayMs = 50;
        private ReplayerSeatViewModel _viewModel;

        /// <summary>
        /// Pause with the label fully visible before it fades out, so an action stays on screen for
        /// about 300 + 200 + 300 = 800 ms.
        /// </summary>
        public int LastActionShowDurationMs => 200;

        public ReplayerSeatViewModel ViewModel {
            get => _viewModel;
            set => _viewModel = value;
        }

        /// <summary>
        /// The element moved by the bet animations.
        /// </summary>
        public FrameworkElement ChipsView => ChipsStackPanel;

        public ReplayerSeatView()
        {
            InitializeComponent();
            Loaded += ReplayerSeatViewOnLoaded;
            Unloaded += ReplayerSeatViewOnUnloaded;
            // The DataContext change handles view model swaps, while Loaded and Unloaded cover the
            // control leaving and re-entering the visual tree.
            DataContextChanged += ReplayerSeatViewModelOnDataContextChanged;
        }

        private void ReplayerSeatViewModelOnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args) {
            if (ViewModel != null) {
                UnsubscribeViewModelEvents(ViewModel);
            }
            // The cast throws if DataContext is set to anything other than a
            // ReplayerSeatViewModel.
            ViewModel = (ReplayerSeatViewModel)args.NewValue;
            if (ViewModel != null) {
                SubscribeViewModelEvents(ViewModel);
            }
        }

        private void ReplayerSeatViewOnLoaded(object sender, RoutedEventArgs e) {
            SubscribeViewModelEvents(ViewModel);
        }

        private void ReplayerSeatViewOnUnloaded(object sender, RoutedEventArgs e) {
            UnsubscribeViewModelEvents(ViewModel);
        }

        private void SubscribeViewModelEvents(ReplayerSeatViewModel viewModel) {
            if (viewModel == null) return;
            // Removing first keeps a handler from being attached twice when DataContextChanged and
            // then Loaded both subscribe; removing an unattached delegate does nothing.
            UnsubscribeViewModelEvents(viewModel);
            viewModel.ChipsAnimated += OnChipsAnimated;
            viewModel.ChipsBackAnimated += OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated += OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated += OnExtraChipsBackAnimated;
            viewModel.ChipsToPotAnimated += OnChipsToPotAnimated;
            viewModel.ChipsToPotBackAnimated += OnChipsToPotBackAnimated;
            viewModel.ActionAnimated += OnActionAnimated;
            viewModel.FoldAnimated += OnFoldAnimated;
            viewModel.FoldBackAnimated += OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated += OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated += OnIsActiveAnimated;
        }

        private void UnsubscribeViewModelEvents(ReplayerSeatViewModel viewModel) {
            if (viewModel == null) return;
            viewModel.ChipsAnimated -= OnChipsAnimated;
            viewModel.ChipsBackAnimated -= OnChipsBackAnimated;
            viewModel.ExtraChipsAnimated -= OnExtraChipsAnimated;
            viewModel.ExtraChipsBackAnimated -= OnExtraChipsBackAnimated;
            viewModel.ChipsToPotAnimated -= OnChipsToPotAnimated;
            viewModel.ChipsToPotBackAnimated -= OnChipsToPotBackAnimated;
            viewModel.ActionAnimated -= OnActionAnimated;
            viewModel.FoldAnimated -= OnFoldAnimated;
            viewModel.FoldBackAnimated -= OnFoldBackAnimated;
            viewModel.ChipsToWinnerAnimated -= OnChipsToWinnerAnimated;
            viewModel.IsActiveAnimated -= OnIsActiveAnimated;
        }

        /// <summary> Анимация выставления ставки игроком </summary>
        public void OnChipsAnimated() {
            double x, y;
            // Offset from the chips' resting anchor to the seat centre; with centre (200,150) and
            // corner (260,100) the chips start at (-60,50) and slide to (0,0) while fading in.
            x = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            y = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ChipsView, x, y, 0, 0, EasingMode.EaseOut, EasingMode.EaseInOut, 1, null, true,
                0,
                FillBehavior.HoldEnd);
        }

        /// <summary> Анимация возврата ставки к игроку </summary>
        public void OnChipsBackAnimated() {
            double x, y;
            x = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            y = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            // Reverse of OnChipsAnimated: chips slide from rest to the seat and fade out, and the
            // bet and chip amounts are cleared once X finishes.
            AnimateTranslate(ChipsView, 0, 0, x, y, EasingMode.EaseIn, EasingMode.EaseIn, 0, SetBetAmountToZero,
                true,
                0,
                FillBehavior.HoldEnd);
        }

        /// <summary> Анимация перемещения дельта-ставки к / от банку </summary>
        public void OnExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount) {
            // The overlay shows the absolute delta, rounded to 2 places, and is made visible at
            // once before it slides to the seat and fades out.
            ExtraChips.Content = CreateChipsView(Math.Abs(deltaChipsAmount.Rounded(2)));
            ExtraChips.Opacity = 1;
            double x = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double y = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ExtraChips, 0, 0, x, y, EasingMode.EaseIn, EasingMode.EaseIn, 0, null, true, 0,
                FillBehavior.HoldEnd);
        }

        /// <summary> Анимация перемещения дельта-ставки к / от банку </summary>
        public void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount) {
            ExtraChips.Content = CreateChipsView(deltaChipsAmount.Rounded(2));
            double x = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
            double y = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;
            // With keepOpacity false, the fade-in does not hold its end value; the callback then
            // hides the overlay, leaving the main stack showing the new total.
            AnimateTranslate(ExtraChips, x, y, 0, 0, EasingMode.EaseOut, EasingMode.EaseIn, 1,
                () => {
                    ReplayerSeatViewModel vm = ViewModel;
                    if (vm != null) {
                        // The bet delta is rounded before it is added; the chips delta is added
                        // unrounded.
                        vm.BetAmount += Math.Abs(deltaBetAmount.Rounded(2));
                        vm.ChipsAmount += Math.Abs(deltaChipsAmount);
                    }
                    if (ExtraChips == null) return;
                    ExtraChips.Opacity = 0;
                }, 
                false, 0, FillBehavior.HoldEnd);
        }

        /// <summary> Анимация перемещения ставки к банку </summary>
        public void OnChipsToPotAnimated(Point potCenter) {
            ReplayerSeatViewModel vm = ViewModel;
            if (vm != null) {
                // FillBehavior.Stop returns the stack to (0,0) after the move. SetBetAmountToZero
                // has emptied it by then, so nothing reappears at the seat.
                AnimateTranslate(ChipsView, 
                    0, 0, 
                    potCenter.X - vm.ChipsLeftBottomCorner.X, 
                    potCenter.Y - vm.ChipsLeftBottomCorner.Y, 
                    EasingMode.EaseInOut, EasingMode.EaseInOut, 0, SetBetAmountToZero, false,
                    0, FillBehavior.Stop);
            }
        }
        
        public void OnChipsToPotBackAnimated(Point potCenterPoint) {
            // Hidden first so the stack does not flash at rest before the transform puts it at the
            // pot.
            ChipsView.Opacity = 0;
            // Start offset from rest to the pot centre; the chips then travel back to (0,0) and
            // fade in.
            double fromX = -ViewModel.ChipsLeftBottomCorner.X + potCenterPoint.X;
            double fromY = -ViewModel.ChipsLeftBottomCorner.Y + potCenterPoint.Y;
            AnimateTranslate(ChipsView, fromX, fromY, 0, 0, EasingMode.EaseInOut, EasingMode.EaseInOut, 1,
                null,
                true,
                0,
                FillBehavior.HoldEnd);
        }

        public void OnIsActiveAnimated() {
            // Any value other than true, including false, takes the branch that removes the shadow
            // by animating both properties to 0.
            if (ViewModel.IsActive == true)
            {
                // An active seat gets blur radius 15 and depth 5.
                SeatShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty,
                    new DoubleAnimation(15, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
                SeatShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty,
                    new DoubleAnimation(5, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
                return;
            }

            SeatShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty,
                new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
            SeatShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty,
                new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
        }

        public void OnChipsToWinnerAnimated(double wonchips, double wonamount) {
            // Winnings start at the hand's pot chips start point and move to the seat's resting
            // spot. An opacityTo of -1 skips the fade entirely.
            double toX = ViewModel.ParentHandViewModel.PotChipsStartPoint.X - ViewModel.ChipsLeftBottomCorner.X;
            double toY = ViewModel.ParentHandViewModel.PotChipsStartPoint.Y - ViewModel.ChipsLeftBottomCorner.Y;
            AnimateTranslate(ChipsView, toX, toY, 0, 0, EasingMode.EaseInOut, EasingMode.EaseInOut, -1, null);
        }

        /// <summary> Анимация раскрытия карт на руках </summary>
        public void OnFoldBackAnimated() {
            if (ViewModel == null) {
                return;
            }

            // Hidden cards fade in only when there are some; visible cards fade in whenever the
            // list exists, even if it is empty.
            if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0) {
                HiddenCards.Opacity = 0;
                HiddenCards.AnimateOpacity(1, FoldAnimationDurationMs);
            }

            if (ViewModel.VisibleCards != null) {
                VisibleCards.Opacity = 0;
                VisibleCards.AnimateOpacity(1, FoldAnimationDurationMs);
            }
        }

        /// <summary> Анимация сброса карт на руках </summary>
        public void OnFoldAnimated() {
            if (ViewModel == null) {
                return;
            }
            // Captured so the completion callbacks clear flags on the view model that started the
            // fade, even if DataContext changes meanwhile.
            ReplayerSeatViewModel vm = ViewModel;

            if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0) {
                // The flag stays true only while the fade runs. FillBehavior.Stop then returns the
                // element's opacity to its own value, and the callback sets the flag false.
                ViewModel.IsCardsHidden = true;
                HiddenCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop,
                    () => { vm.IsCardsHidden = false; });
            }

            if (ViewModel.VisibleCards != null && ViewModel.VisibleCards.Count > 0) {
                ViewModel.IsCardsVisible = true;
                VisibleCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop,
                    () => { vm.IsCardsVisible = false; });
            }
        }

        public void OnActionAnimated(ActionTypes actionType) {
            // The nickname is hidden while the action label occupies its place.
            NicknameTextBlock.Opacity = 0;
            ActionTextBlock.Text = actionType.ToLongAbbr().ToUpper();
            DoubleAnimation action2 = new DoubleAnimation() {
                To = 1,
                Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs)
            };
            // Completing the fade-in starts the fade-out, so the two animations always run in
            // sequence.
            action2.Completed += ActionAnimationOnCompleted;
            ActionTextBlock.BeginAnimation(OpacityProperty, action2);
        }

        private void ActionAnimationOnCompleted(object sender, EventArgs eventArgs) {
            // Without a view model or parent hand, no fade-out is started and the label stays
            // visible.
            if (ViewModel?.ParentHandViewModel == null) {
                return;
            }
            // The fade-out replaces the held fade-in on the same property, starting from 1 after a
            // LastActionShowDurationMs delay.
            DoubleAnimation action = new DoubleAnimation() {
                To = 0,
                Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs),
                BeginTime = TimeSpan.FromMilliseconds(LastActionShowDurationMs)
            };
            action.Completed += action_Completed;
            ActionTextBlock.BeginAnimation(OpacityProperty, action);
        }

        private void action_Completed(object sender, EventArgs e) {
            // The nickname comes back only when the label has actually faded to within 1e-5 of
            // zero.
            if (ActionTextBlock.Opacity.IsAlmostZero(1e-05)) {
                NicknameTextBlock.Opacity = 1;
            }
        }

        #region Utils

        /// <summary> Анимация смещения </summary>
        public void AnimateTranslate(FrameworkElement view, double fromX, double fromY, double toX, double toY, EasingMode easeX, EasingMode easeY, double opacityTo, Action onCompleted, bool keepOpacity = true, int delayMs = 0, FillBehavior fillBehavior = FillBehavior.HoldEnd) {
            // A new transform replaces any earlier one along with its running animations, so the
            // view jumps to (fromX, fromY) before moving.
            TranslateTransform moveTransform = new TranslateTransform(fromX, fromY);
            view.RenderTransform = moveTransform;
            // Only To is set, so each axis animates from the transform's starting offset.
            DoubleAnimation animX = new DoubleAnimation() {
                To = toX,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase() { EasingMode = easeX },
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior
            };

            DoubleAnimation animY = new DoubleAnimation() {
                To = toY,
                Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
                EasingFunction = new ExponentialEase() { EasingMode = easeY },
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
                FillBehavior = fillBehavior
            };
            if (onCompleted != null) {
                // The callback hangs on the X animation alone. Both axes share the same duration
                // and delay, so it fires when the motion ends.
                animX.Completed += (s, e) => onCompleted();
            }
            moveTransform.BeginAnimation(TranslateTransform.XProperty, animX);
            moveTransform.BeginAnimation(TranslateTransform.YProperty, animY);
            // A negative opacityTo skips the fade. Fading to zero eases in, while other targets
            // ease out. keepOpacity chooses between holding the final opacity and reverting it.
            if (opacityTo >= 0) {
                view.AnimateOpacity(opacityTo, ChipsAnimationDurationMs,
                    new ExponentialEase() { EasingMode = opacityTo.IsAlmostZero(1e-05) ? EasingMode.EaseIn : EasingMode.EaseOut },
                    keepOpacity == true ? FillBehavior.HoldEnd : FillBehavior.Stop, null, delayMs);
            }
        }

        /// <summary> Создание вьюхи стопки фишек </summary>
        public ChipsView CreateChipsView(double chipsAmount) {
            // Passes the amount and the profile's Chips to GetChips, then that result and the
            // profile's heap limits to GetChipHeaps. The heaps become the new view's Chips.
            var chipsAm = ChipHelper.GetChips(chipsAmount, ViewModel.ReplayerProfile.Chips);
            var heaps = ChipHelper.GetChipHeaps(chipsAm, ViewModel.ReplayerProfile.MaxChipHeapsInBet, ViewModel.ReplayerProfile.MaxChipsInHeap);
            ChipsView chipsView = new ChipsView {
                ChipWidth = ViewModel.ChipWidth,
                Chips = heaps,
            };
            return chipsView;
        }

        /// <summary> Обнулить ставку в данных игрока </summary>
        public void SetBetAmountToZero() {
            // Both amounts are cleared; this is the completion step for chips returning to the
            // seat and chips moving to the pot.
            ViewModel.BetAmount = 0;
            ViewModel.ChipsAmount = 0;
        }

        #endregion
    }
}
