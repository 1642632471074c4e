using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using ZenreVex.Hud;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using MaterialDalronexDesign;
using String = System.String;

namespace ZenreVex.Replayer
{
    public partial class ReplayerWindow : MaterialWindow
    {
        private readonly bool _showHud;
        private ReplayerViewModel _replayerViewModel;
        private bool _openNearMouse;
        public ReplayerHudController HudController;

        private double _cardChartAspectRatio;
        private double _topOffset;
        private double _middleOffset;

        /// <summary>
        /// The table is laid out for the size of its view, which every hand shown is given.
        /// </summary>
        public ReplayerWindow(ReplayerViewModel replayerViewModel, bool showHud, bool openNearMouse)
        {
            _replayerViewModel = replayerViewModel;
            _showHud = showHud;
            _openNearMouse = openNearMouse;
            DataContext = replayerViewModel;
            InitializeComponent();
            HandView.SizeChanged += (s, e) => _replayerViewModel.CurrentHand.ReplayerSize = e.NewSize;
            _replayerViewModel.CurrentHandChanged += x => x.ReplayerSize = HandView.RenderSize;
            _replayerViewModel.CurrentHand.StreetCardsBackAnimated += OnStreetCardsBackAnimated;
            _replayerViewModel.CurrentHandChanged += x =>
            {
                x.StreetCardsBackAnimated -= OnStreetCardsBackAnimated;
                x.StreetCardsBackAnimated += OnStreetCardsBackAnimated;
            };
        }

        /// <summary>
        /// A step back to an earlier street leaves the later board shown; once the step is done,
        /// the board is the one of the state stepped to.
        /// </summary>
        private void OnStreetCardsBackAnimated(Poker.Streets street)
        {
            var hand = _replayerViewModel.CurrentHand;
            Dispatcher.BeginInvoke(new Action(() => hand.BoardCards = hand.CurrentHandState.BoardCards?.ToList()));
        }

        public static ReplayerWindow Create(ReplayerViewProps props, bool openNearMouse = true)
        {
            ReplayerViewModel replayerViewModel = new ReplayerViewModel(props);

            return new ReplayerWindow(replayerViewModel, props.Options.ShowHud, openNearMouse);
        }

        private void CloseReplayer()
        {
            _replayerViewModel.OnReplayerClosed();
            HudController?.Dispose();
        }

        private void ReplayerWindow_OnClosed(object sender, EventArgs e)
        {
            _replayerViewModel?.OnReplayerClosed();
        }

        private void ReplayerWindow_OnClosing(object sender, EventArgs e)
        {
            CloseReplayer();
        }

        private void ReplayerSmallWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_openNearMouse)
            {
                WindowPositionHelper.MoveCenterToMouse(this);
            }

            // Aspect ratio and offsets come from the first layout pass; the resize math below
            // keeps them fixed for the window's life.
            _cardChartAspectRatio = HandView.ActualWidth / HandView.ActualHeight;

            _topOffset = ActualHeight - HandView.ActualHeight;
            // Half of the width left after the hand view and the hand list.
            _middleOffset = (ActualWidth - HandView.ActualWidth - HandList.ActualWidth) / 2d;

            // The HUD needs a window handle, which exists only after the window is loaded;
            // CurrentHand must already be set.
            if (_showHud)
            {
                HudController = new ReplayerHudController(
                    new WindowInteropHelper(this).Handle,
                    _replayerViewModel,
                    null);

                HudController.OnHandStarted(
                    _replayerViewModel.CurrentHand.Hand,
                    _replayerViewModel.CurrentHand.NicknameOnPrefferedSeat);
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The ratio is known once the window is loaded.
            if (!IsLoaded)
                return;

            if (sizeInfo.WidthChanged)
            {
                /// Resize continuously by width handle (most common case), 
                /// otherwise resize by height handle: 
                /// a width change sets the height that keeps the hand view's ratio
                Height = _topOffset + (sizeInfo.NewSize.Width - 2 * _middleOffset - HandList.ActualWidth) / _cardChartAspectRatio;
            }
            else
            {
                // Inverse of the height formula: a height change sets the width.
                Width = (sizeInfo.NewSize.Height - _topOffset) * _cardChartAspectRatio + 2 * _middleOffset + HandList.ActualWidth;
            }
        }
    }
}
