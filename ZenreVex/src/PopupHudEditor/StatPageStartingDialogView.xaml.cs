/*
 * Builds a start dialog whose popup opens in stages, so a new page can get its first table, tabs,
 * preflop diagram, hands or notes. When the control loads, the root grid widens from half width,
 * then slides up, and only then do the buttons fade and slide in one after another. `_popupIsLoad`
 * stays true through that sequence, so the add button cannot toggle the popup mid-animation.
 * Completion handlers check `Popup.IsOpen` so that a popup closed early leaves its elements
 * hidden.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MaterialDalronexDesign;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor {
	public partial class StatPageStartingDialogView : UserControl {
		private const int TextAnimationDuration = 150;
		private const int TextAnimationStep = 100;

		/// <summary>
		/// True from load until the opening sequence finishes or finds the popup closed.
		/// </summary>
		private bool _popupIsLoad;

		public CreateTableCommandParameter CreateTableCommandParameter { get; set; }

		/// <summary>
		/// The table button adds a table of the size added last, as the toolbar's table does.
		/// </summary>
		public StatPageStartingDialogView() {
			// With no table added before, the default is 16 columns by 12 rows.
			TableSize size = ConfigPopupHudEditor.I.LastAddedTableSizes.FirstOrDefault() ?? new TableSize(16, 12);
			CreateTableCommandParameter = new CreateTableCommandParameter(0, 0, size.Columns, size.Rows);
			InitializeComponent();
		}

		private void _MakeClickableDontTouchPopupAfterAnimationStart(object s, EventArgs e) {
			ShowStartingText(0);
		}

		private void ShowStartingText(int opacity) {
			// Zero hides every animated element before the sequence starts.
			Popup.Opacity = opacity;
			CreateTextBlock.Opacity = opacity;
			CloseButton.Opacity = opacity;
			ButtonAddTable.Opacity = opacity;
			ButtonAddHands.Opacity = opacity;
			ButtonAddTabs.Opacity = opacity;
			ButtonAddPreflopDiagram.Opacity = opacity;
			ButtonAddHands.Opacity = opacity;
			ButtonAddNotes.Opacity = opacity;
		}

		private void StatPageDialogView_Loaded(object sender, EventArgs e) {
			_popupIsLoad = true;
			ShowStartingText(0);
			// The popup itself becomes visible at once, while its contents stay hidden until
			// `_popup_Opened` fades them in.
			Popup.Opacity = 1;
			// Starts the grid 20 pixels short of a full border height below its resting place, so
			// only a strip shows while it widens.
			TranslateTransform tMove = new TranslateTransform(0, RootBorder.ActualHeight - 20);		
			TransformGroup tGroup = new TransformGroup();
			tGroup.Children.Add(tMove);

			// Centring the scale horizontally makes the grid grow out from the middle, from 0.5 to
			// full width.
			ScaleTransform tMoveY = new ScaleTransform(0.5, 1) { CenterX = RootGrid.ActualWidth / 2};
			tGroup.Children.Add(tMoveY);

			RootGrid.RenderTransform = tGroup;

			DoubleAnimation ScaleAnimation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(75)) {
				EasingFunction = new ExponentialEase() {EasingMode = EasingMode.EaseInOut}
			};
			// The slide up starts only after the 75 ms widening ends, and only if the popup is
			// still open.
			ScaleAnimation.Completed += (s, e1) => {
				if (Popup.IsOpen)
				{
					DoubleAnimation opacityAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(150)) {
						EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut }
					};
					opacityAnimation.Completed += _popup_Opened;
					// Animates Y from its start offset to 0 over 150 ms, despite the variable's
					// name.
					tMove.BeginAnimation(TranslateTransform.YProperty, opacityAnimation);
				}
				else
				{
					_popupIsLoad = false;
				}
			};
			
			tMoveY.BeginAnimation(ScaleTransform.ScaleXProperty, ScaleAnimation);
		}

		private DoubleAnimation AnimateTextBlock(UIElement el, int duration, int msec) { 
			TranslateTransform ttlat = new TranslateTransform();
			// Replaces any transform the element had, so each call starts from a fresh offset.
			el.RenderTransform = ttlat;

			DoubleAnimation translateAnimation = new DoubleAnimation(-60, 0, TimeSpan.FromMilliseconds(duration)) {
				BeginTime = TimeSpan.FromMilliseconds(msec),
				EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut }
			};
			ttlat.BeginAnimation(TranslateTransform.XProperty, translateAnimation);

			// FillBehavior.Stop drops the animated value at the end, so the Completed handler sets
			// the lasting opacity: 1 if the popup is open, 0 if not.
			DoubleAnimation opacityAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(duration), FillBehavior.Stop);
			opacityAnimation.Completed += (s, e) => {
				el.Opacity = (Popup.IsOpen) ? 1 : 0;
			};
			opacityAnimation.BeginTime = TimeSpan.FromMilliseconds(msec);

			translateAnimation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut};
						
			el.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
			// Returned so the caller can hook the end of the last button's animation.
			return opacityAnimation; 
		}

		private void _AddButton_Click(object sender, RoutedEventArgs e) {
			// Ignored while the opening sequence runs.
			if (!_popupIsLoad)
				Popup.IsOpen = !Popup.IsOpen;
		}

		private void _CloseButton_Click(object sender, RoutedEventArgs e) {
			Popup.IsOpen = false;
		}

		private void _ClosePopup_Click(object sender, RoutedEventArgs e) {
			Popup.IsOpen = false;
		}

		private void _popup_Opened(object sender, EventArgs e) {
			if (Popup.IsOpen) {
				CloseButton.AnimateOpacity(1, 75, new System.Windows.Media.Animation.ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, delegate {
					CloseButton.Opacity = (Popup.IsOpen) ? 1 : 0;
					}, 0);

				CreateTextBlock.AnimateOpacity(1, 75, new System.Windows.Media.Animation.ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.Stop, delegate {
					CreateTextBlock.Opacity = (Popup.IsOpen) ? 1 : 0;
					}, 0);

				// Each button starts 100 ms after the one before. The last starts at 475 ms and
				// ends at 625 ms, which clears `_popupIsLoad`.
				AnimateTextBlock(ButtonAddTable, 150, 75);
				AnimateTextBlock(ButtonAddTabs, 150, 175);
				AnimateTextBlock(ButtonAddPreflopDiagram, 150, 275);
				AnimateTextBlock(ButtonAddHands, 150, 375);
				AnimateTextBlock(ButtonAddNotes, 150, 475).Completed += _MakeClickableAfterAnimationEnd;
			}
			else {
				_popupIsLoad = false;
			}
		}

		private void _MakeClickableAfterAnimationEnd(object sender, EventArgs e) {
			_popupIsLoad = false;
		}
	}
}
