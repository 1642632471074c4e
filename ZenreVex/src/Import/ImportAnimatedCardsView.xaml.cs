/*
 * Builds and plays WPF card animations for an import view: card images and their shadows are
 * created in code, added to RootGrid, dropped in from above and then shifted into an offset stack.
 * When loaded, the control hooks four ImportViewModel events, each starting a different sequence,
 * and if the database is empty it plays an intro sequence at once. Each card and its shadow share
 * one TranslateTransform. Later steps find earlier cards by their position in RootGrid.Children,
 * so the order in which images are added matters. Steps are chained through animation Completed
 * callbacks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Common;

namespace ZenreVex.Import
{
    public partial class ImportAnimatedCardsView : UserControl
    {
        /// <summary>
        /// Base duration in milliseconds. Most steps use it or half of it: for example, the big
        /// shadow waits 300 ms and then fades over 300 ms, so it finishes with the 600 ms card
        /// drop.
        /// </summary>
        private readonly int fadeInOutDuration = 600;

        public ImportAnimatedCardsView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var vm = (ImportViewModel) DataContext;
            // Events are hooked before the empty-database check, so later imports still animate
            // when the intro is skipped.
            vm.FirstLightImportStarted += OnFirstLightImportStarted;
            vm.NotFirstLightImportStarted += OnLightImportStarted;
            vm.BuildStatsAfterLightImportStarted += OnBuildStatsAfterLightImportStarted;
            vm.BuildStatsWithoutLightImportStarted += OnBuildStatsStarted;

            if (!vm.IsDatabaseEmpty) return;

            // Each GetCardTransform call adds a card and then its shadow. If RootGrid began empty,
            // the children are: shadow at 0, card 3 at 1-2, card 2 at 3-4 and card 1 at 5-6. The
            // fixed indices used by GetImageAt and OnFirstLightImportStarted rely on this order.
            var shadow = GetShadowImage();
            var bottomCenterCardTransform = GetCardTransform(3);
            var rightCardTransform = GetCardTransform(2);
            var leftCardTransform = GetCardTransform(1);

            // Runs once the left card has landed. It moves the left card to (-50,-160) and the
            // right card to (-25,-80), giving a stepped offset. At the same time children 2 and 4
            // fade in, which in the order above are the shadows of cards 3 and 2.
            void LeftCardAnimationCompleted()
            {
                AnimateCardToPositionY(-160, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2);
                AnimateCardToPositionX(-50, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2, null);
                AnimateCardToPositionY(-80, rightCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2);
                AnimateCardToPositionX(-25, rightCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2, null);
                GetImageAt(2).AnimateOpacity(1, fadeInOutDuration / 2,
                    easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseInOut});
                GetImageAt(4).AnimateOpacity(1, fadeInOutDuration / 2,
                    easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseInOut});
            }

            // Only the left card's drop carries a callback. All three drops share one duration, so
            // they land together.
            AnimateCardToPositionY(0, leftCardTransform, EasingMode.EaseOut, fadeInOutDuration,
                LeftCardAnimationCompleted);
            AnimateCardToPositionY(0, rightCardTransform, EasingMode.EaseOut, fadeInOutDuration);
            AnimateCardToPositionY(0, bottomCenterCardTransform, EasingMode.EaseOut, fadeInOutDuration);
            shadow.Opacity = 0;
            shadow.AnimateOpacity(1, fadeInOutDuration / 2, startDelay: fadeInOutDuration / 2);
        }

        /// <summary>
        /// Animates X from its current value to x. BeginAnimation replaces any animation already
        /// running on that property, and the end value is held after completion. When onCompleted
        /// is given, it runs from the Completed event, which is how steps are chained.
        /// </summary>
        private void AnimateCardToPositionX(double x, TranslateTransform cardTransform, EasingMode easingMode,
            int duration, Action onCompleted)
        {
            var animation = new DoubleAnimation(x, TimeSpan.FromMilliseconds(duration))
            {
                EasingFunction = new ExponentialEase {EasingMode = easingMode}
            };

            if (onCompleted != null)
            {
                animation.Completed += (s, e) => onCompleted();
            }

            cardTransform.BeginAnimation(TranslateTransform.XProperty, animation);
        }

        /// <summary>
        /// Same as the X version, but for Y and with an optional callback.
        /// </summary>
        private void AnimateCardToPositionY(double y, TranslateTransform cardTransform, EasingMode easingMode,
            int duration, Action onCompleted = null)
        {
            var animation = new DoubleAnimation(y, TimeSpan.FromMilliseconds(duration))
            {
                EasingFunction = new ExponentialEase {EasingMode = easingMode}
            };

            if (onCompleted != null)
            {
                animation.Completed += (s, e) => onCompleted();
            }

            cardTransform.BeginAnimation(TranslateTransform.YProperty, animation);
        }

        /// <summary>
        /// Looks up an existing card's transform by child index. With too few children it returns a
        /// fresh transform attached to no element, so the animations that follow move nothing on
        /// screen.
        /// </summary>
        private TranslateTransform GetCardTransformOrDefault(int index)
        {
            if (RootGrid.Children.Count > index)
            {
                return ((Image) RootGrid.Children[index]).RenderTransform.Cast<TranslateTransform>();
            }

            return new TranslateTransform();
        }

        /// <summary>
        /// Moves children 5 and 3 (cards 1 and 2 in the intro order) back to (0,0). When the first
        /// of them completes its X move, card 4 is added.
        /// </summary>
        public void OnFirstLightImportStarted()
        {
            var leftCardTransform = GetCardTransformOrDefault(5);
            var calsaLiaCardTransform = GetCardTransformOrDefault(3);
            AnimateCardToPositionX(0, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration,
                OnCardsReturnedAfterFirstLightImport);
            AnimateCardToPositionX(0, calsaLiaCardTransform, EasingMode.EaseInOut, fadeInOutDuration, null);
            AnimateCardToPositionY(0, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration);
            AnimateCardToPositionY(0, calsaLiaCardTransform, EasingMode.EaseInOut, fadeInOutDuration);
        }

        public void OnLightImportStarted()
        {
            // After clearing, the grid holds the shadow at 0, card 4 at 1 and card 4's shadow at
            // 2.
            RootGrid.Children.Clear();
            var shadow = GetShadowImage();
            shadow.AnimateOpacity(1, fadeInOutDuration / 2,
                easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseOut},
                startDelay: fadeInOutDuration / 2);

            var cardHhTransform = GetCardTransform(4);
            AnimateCardToPositionY(0, cardHhTransform, EasingMode.EaseInOut, fadeInOutDuration);
        }

        public void OnBuildStatsAfterLightImportStarted()
        {
            // Fewer than five children means only the three from OnLightImportStarted are present,
            // so the shorter sequence is used.
            if (RootGrid.Children.Count < 5)
            {
                OnBuildStatsAfterNonFirstLightImport();
                return;
            }

            // Child 7 is card 4 as added by OnCardsReturnedAfterFirstLightImport, following the
            // seven intro children.
            var leftCardTransform = GetCardTransformOrDefault(7);

            AnimateCardToPositionY(0, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration, OnBuildStatsLeftCardReturned);
            AnimateCardToPositionX(0, leftCardTransform, EasingMode.EaseInOut, fadeInOutDuration, null);
        }

        /// <summary>
        /// Adds card 3 again at 9-10 and drops it while child 8, card 4's shadow, fades in. When
        /// the drop ends, the new card shifts to (-25,-80).
        /// </summary>
        private void OnBuildStatsLeftCardReturned()
        {
            var bottomCenterCardTransform = GetCardTransform(3);

            void OnBottomCenterCardFadeInCompleted()
            {
                AnimateCardToPositionX(-25, bottomCenterCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2, null);
                AnimateCardToPositionY(-80, bottomCenterCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2);
            }

            AnimateCardToPositionY(0, bottomCenterCardTransform, EasingMode.EaseOut, fadeInOutDuration,
                OnBottomCenterCardFadeInCompleted);

            GetImageAt(8).AnimateOpacity(1, fadeInOutDuration,
                easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseOut});
        }

        public void OnBuildStatsStarted()
        {
            // Rebuilds the grid with only the big shadow and card 3, then drops the card.
            RootGrid.Children.Clear();

            var calsaLiaTransformImage = GetShadowImage();
            calsaLiaTransformImage.AnimateOpacity(1, fadeInOutDuration / 2,
                easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseOut},
                startDelay: fadeInOutDuration / 2);

            var bottomCenterCardTransform = GetCardTransform(3);
            AnimateCardToPositionY(0, bottomCenterCardTransform, EasingMode.EaseInOut, fadeInOutDuration);
        }

        private void ImportAnimatedCardsView_LayoutUpdated(object sender, EventArgs e)
        {
            // Unsubscribing first makes this handler run only once.
            LayoutUpdated -= ImportAnimatedCardsView_LayoutUpdated;
            OnBuildStatsStarted();
        }

        private void ImportAnimatedCardsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this handler run only once.
            Loaded -= ImportAnimatedCardsView_Loaded;
            OnBuildStatsStarted();
        }

        /// <summary>
        /// Expects the three children from OnLightImportStarted: card 3 is added at 3-4, and child
        /// 2, card 4's shadow, fades in. Once card 3 lands it shifts to (-25,-80).
        /// </summary>
        public void OnBuildStatsAfterNonFirstLightImport()
        {
            var rightCardTransform = GetCardTransform(3);

            void OnLeftCardFadeInCompleted()
            {
                AnimateCardToPositionY(-80, rightCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2);
                AnimateCardToPositionX(-25, rightCardTransform, EasingMode.EaseInOut, fadeInOutDuration / 2, null);
            }

            AnimateCardToPositionY(0, rightCardTransform, EasingMode.EaseInOut, fadeInOutDuration,
                OnLeftCardFadeInCompleted);

            GetImageAt(2).AnimateOpacity(1, fadeInOutDuration,
                easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseOut});
        }

        /// <summary>
        /// Card 4 is added at 7-8 after the seven intro children. Child 6, card 1's shadow, fades
        /// in while card 4 drops, and card 4 then shifts to (-25,-80).
        /// </summary>
        private void OnCardsReturnedAfterFirstLightImport()
        {
            var cardHhTransform = GetCardTransform(4);

            void OnCardHhFadeInCompleted()
            {
                AnimateCardToPositionX(-25, cardHhTransform, EasingMode.EaseInOut, fadeInOutDuration / 2, null);
                AnimateCardToPositionY(-80, cardHhTransform, EasingMode.EaseInOut, fadeInOutDuration / 2);
            }

            GetImageAt(6).AnimateOpacity(1, fadeInOutDuration,
                easingFunction: new ExponentialEase {EasingMode = EasingMode.EaseOut});

            AnimateCardToPositionY(0, cardHhTransform, EasingMode.EaseOut, fadeInOutDuration, OnCardHhFadeInCompleted);
        }

        private TranslateTransform GetCardTransform(int index)
        {
            // The card and its shadow share this transform, which starts one parent Border height
            // above the resting spot. Animating Y to 0 drops both together, while the shadow stays
            // hidden until it is faded in.
            var transform = new TranslateTransform(0, -this.FindParent<Border>().Height);
            GetCardImage(index).RenderTransform = transform;

            var shadowImage = GetCardShadowImage(index);
            shadowImage.RenderTransform = transform;
            shadowImage.Opacity = 0;
            return transform;
        }

        private Image GetShadowImage()
        {
            // Large backdrop shadow, added hidden. It gets no ZIndex, so it keeps the default of
            // 0.
            var image = new Image
            {
                Source = new BitmapImage(new Uri(
                    "pack://application:,,,/ZenreVex;component\\Resources\\Icons\\JaneRoe\\ImportCards\\shadow_transp.png")),
                Margin = new Thickness(-60, 0, 0, 0),
                Name = "Shadow",
                Width = 689,
                Height = 286,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Opacity = 0
            };
            RootGrid.Children.Add(image);
            return image;
        }

        private Image GetImageAt(int index)
        {
            return RootGrid.Children[index].Cast<Image>();
        }

        private Image GetCardShadowImage(int offset)
        {
            // Both the element name and the image file name are "Card{n}_shadow".
            return GetCardImage(string.Format("Card{0}_shadow", offset));
        }

        private Image GetCardImage(int offset)
        {
            return GetCardImage("card" + offset);
        }

        private Image GetCardImage(string offset)
        {
            var image = new Image
            {
                Width = 433,
                Height = 344,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 50)
            };
            image.Name = offset;
            image.Source = new BitmapImage(
                new Uri("pack://application:,,,/ZenreVex;component\\Resources\\Icons\\JaneRoe\\ImportCards\\" +
                        offset + ".png"));
            // ZIndex is set to the child count before adding, so each new image draws above all
            // earlier ones. A card's shadow, added right after the card, draws above it.
            Panel.SetZIndex(image, RootGrid.Children.Count);
            RootGrid.Children.Add(image);

            return image;
        }
    }
}
