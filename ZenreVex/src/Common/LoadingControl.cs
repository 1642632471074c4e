/*
 * A Border that shows a progress ring while an IRequireLoad loads on a background task, then swaps
 * in Content with an opacity animation. A reload request repeats the same ring-then-content swap.
 * IRequireLoad and Content must be set before the first Loaded event.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Common;
using MaterialDalronexDesign;
using MaterialDalronexDesign.Controls;

namespace ZenreVex.Common
{
    public class LoadingControl : Border
    {
        #region Properties

        public MaterialProgressRing ProgressRing { get; set; } = new MaterialProgressRing();

        public bool IsDelayedLoadingPerformed { get; set; }

        public FrameworkElement Content { get; set; }

        public IRequireLoad IRequireLoad { get; set; }

        #endregion

        /// <summary>
        /// The ring is shown until the first load has finished.
        /// </summary>
        public LoadingControl()
        {
            Child = ProgressRing;
            Loaded += LoadingControl_OnLoaded;
        }

        /// <summary>
        /// The flag makes later Loaded events do nothing.
        /// </summary>
        private void LoadingControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (IsDelayedLoadingPerformed)
            {
                return;
            }

            // Subscribed only once, so reloads are handled only after the first Loaded event.
            IRequireLoad.ReloadRequested += IRequireLoad_ReloadRequested;

            IsDelayedLoadingPerformed = true;
            // The continuation runs off the UI thread, even if Load throws, so setting Child is
            // sent through DispatcherHelper.Invoke.
            Task.Factory.StartNew(() => { IRequireLoad.Load(); }).ContinueWith(
                t => DispatcherHelper.Invoke(() => { Child = ((UIElement) Content).AnimateOpacity(); }));
        }

        private async void IRequireLoad_ReloadRequested()
        {
            Child = ProgressRing;
            await Task.Factory.StartNew(IRequireLoad.Reload);
            Child = ((UIElement) Content).AnimateOpacity();
        }
    }
}
