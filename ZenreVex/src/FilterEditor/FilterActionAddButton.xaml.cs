/*
 * A user control whose popup opening runs a staged animation: RootGrid widens from half width,
 * then slides up into place, then the close button and text fade in while ten add buttons rise and
 * fade in one after another. _isAnimationActive makes clicks on the add button do nothing while
 * the sequence runs. It is cleared when the last button's fade ends, or earlier if the popup has
 * closed between stages. Fades use FillBehavior.Stop, so their completion handlers set the resting
 * opacity from Popup.IsOpen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for FilterActionAddButton.xaml
	/// </summary>
	public partial class FilterActionAddButton : UserControl
	{
		/// <summary>
		/// Each button's rise and fade lasts 100 ms.
		/// </summary>
		private const int OPEN_ANIMATION_DURATION = 100;
		/// <summary>
		/// Button n starts n × 50 ms after the slide ends, so AddButton10 starts at 500 ms and
		/// finishes at 600 ms.
		/// </summary>
		private const int OPEN_STAGGER_DURATION = 50;
		/// <summary>
		/// Set while the open sequence runs; it blocks toggling the popup.
		/// </summary>
		private bool _isAnimationActive = false;

		public FilterActionAddButton()
		{
			InitializeComponent();

			Loaded += AddButtonControlLoaded;
		}

		void AddButtonControlLoaded(object sender, EventArgs e)
		{
			SetChildControlsVisibility(0);
		}

		/// <summary>
		/// Called with 0 on load and at the start of each open, so every animated piece begins
		/// hidden.
		/// </summary>
		private void SetChildControlsVisibility(int visible)
		{
			Popup.Opacity = visible;

			CreateTextBlock.Opacity = visible;

			foreach (var child in AddButtonsGrid.Children)
			{
				(child as FrameworkElement).Opacity = 0;
			}

			CloseButton.Opacity = visible;
		}

		private void AddButtonClicked(object sender, RoutedEventArgs e)
		{
			// Clicks are ignored mid-sequence, so the popup cannot be toggled while its animation
			// is still running.
			if (_isAnimationActive)
				return;

			Popup.IsOpen = !Popup.IsOpen;
		}

		private void AddButton_Close(object sender, RoutedEventArgs e)
		{
			Popup.IsOpen = false;
		}

		private void OpenAnimation(object sender, EventArgs e)
		{
			_isAnimationActive = true;
			// Children are hidden but the popup itself is made visible, so only the sliding frame
			// shows at first.
			SetChildControlsVisibility(0);
			Popup.Opacity = 1;

			// RootGrid starts shifted down by RootBorder's height minus 20 and squeezed to half
			// width around its centre; a 120 px border gives a 100 px offset.
			var tMove = new TranslateTransform(0, RootBorder.ActualHeight - 20);
			var transformGroup = new TransformGroup();
			transformGroup.Children.Add(tMove);
			var tScale = new ScaleTransform(0.5, 1) { CenterX = RootGrid.ActualWidth / 2 };
			transformGroup.Children.Add(tScale);
			RootGrid.RenderTransform = transformGroup;

			// Stage one widens RootGrid to full width in 50 ms, and only then does the slide
			// start.
			var scaleAnimation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(50))
			{
				EasingFunction = new ExponentialEase
				{
					EasingMode = EasingMode.EaseInOut
				}
			};

			scaleAnimation.Completed += (s2, e2) =>
			{
				// If the popup closed during the widening, the flag is cleared here; without this
				// it would stay set and every later click would be ignored.
				if (!Popup.IsOpen)
				{
					_isAnimationActive = false;
					return;
				}

				var animation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(OPEN_ANIMATION_DURATION))
				{
					EasingFunction = new ExponentialEase
					{
						EasingMode = EasingMode.EaseInOut
					}
				};
				animation.Completed += MoveAnimationCompleted;

				// Stage two slides RootGrid up to its resting position over 100 ms.
				tMove.BeginAnimation(TranslateTransform.YProperty, animation);
			};

			tScale.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnimation);
		}

		private void MoveAnimationCompleted(object sender, EventArgs e)
		{
			// Same early exit as after the widening, for a popup closed during the slide.
			if (!Popup.IsOpen)
			{
				_isAnimationActive = false;
				return;
			}

			CloseButton.AnimateOpacity(1, 50, new ExponentialEase { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, StaggerCloseButtonOpenAnimComplete, 0);
			CreateTextBlock.AnimateOpacity(1, 50, new ExponentialEase { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, StaggerTextOpenAnimComplete, 0);

			SlyTranslate(AddButton1, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION);
			SlyTranslate(AddButton2, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 2);
			SlyTranslate(AddButton3, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 3);
			SlyTranslate(AddButton4, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 4);
			SlyTranslate(AddButton5, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 5);
			SlyTranslate(AddButton6, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 6);
			SlyTranslate(AddButton7, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 7);
			SlyTranslate(AddButton8, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 8);
			SlyTranslate(AddButton9, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 9);
			// Only the last button's fade is hooked, because with the longest delay it finishes
			// last.
			var lastFade = SlyTranslate(AddButton10, OPEN_ANIMATION_DURATION, OPEN_STAGGER_DURATION * 10);
			lastFade.Completed += slyTranslateMoveCompleted;
			// Starts AddButton10's fade again, this time with the Completed handler attached.
			AddButton10.BeginAnimation(OpacityProperty, lastFade);
		}

		private void slyTranslateMoveCompleted(object sender, EventArgs e)
		{
			_isAnimationActive = false;
		}

		/// <summary>
		/// Resting opacity after the text fade: visible only if the popup is still open.
		/// </summary>
		private void StaggerTextOpenAnimComplete()
		{
			CreateTextBlock.Opacity = Popup.IsOpen ? 1 : 0;
		}

		private void StaggerCloseButtonOpenAnimComplete()
		{
			CloseButton.Opacity = Popup.IsOpen ? 1 : 0;
		}

		/// <summary>
		/// Picking an action closes the popup.
		/// </summary>
		private void AddActionButtonClicked(object sender, RoutedEventArgs e)
		{
			Popup.IsOpen = false;
		}

		/// <summary>
		/// Gives el a new translate transform and, after delay ms, moves it up 20 px and fades it
		/// from 0 to 1 over duration ms; the move holds its end value, while the fade stops and its
		/// handler sets the opacity. The fade is returned so the caller can attach to it.
		/// </summary>
		private DoubleAnimation SlyTranslate(UIElement el, int duration, int delay)
		{
			var tMove = new TranslateTransform();
			el.RenderTransform = tMove;

			var moveAnimation = new DoubleAnimation(0, -20, TimeSpan.FromMilliseconds(duration))
			{
				BeginTime = TimeSpan.FromMilliseconds(delay),
				EasingFunction = new ExponentialEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};

			tMove.BeginAnimation(TranslateTransform.YProperty, moveAnimation);


			var opacityAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(duration), FillBehavior.Stop)
			{
				BeginTime = TimeSpan.FromMilliseconds(delay),
				EasingFunction = new ExponentialEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};

			opacityAnimation.Completed += (s, e) =>
			{
				el.Opacity = Popup.IsOpen ? 1 : 0;
			};

			el.BeginAnimation(OpacityProperty, opacityAnimation);

			return opacityAnimation;
		}
	}
}
