using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Common;
using ZenreVex.DataView;
using ZenreVex.Entities;
using ZenreVex.Hud;
using ZenreVex.Hud.Entities;

namespace ZenreVex.Dynamic
{
    /// <summary>
    /// The window a table's HUD is drawn in: owned by the table's window so it stays over it,
    /// transparent where no panel is, following the table when it moves or is resized and hidden
    /// while the table is minimized. Runs on the UI thread.
    /// </summary>
    public class TableHudViewManager : IDisposable
    {
        private static readonly TimeSpan FollowInterval = TimeSpan.FromMilliseconds(200);

        private readonly Dictionary<FrameworkElementLogical, List<FrameworkElementLogical>> shownChildren = new Dictionary<FrameworkElementLogical, List<FrameworkElementLogical>>();
        private Window window;
        private DispatcherTimer followTimer;
        private HudViewLogical hvl;
        private HudData hudData;
        private FrameworkElement hudView;
        private Rect? lastTableArea;
        private bool isShown;
        private SessionAdvanced log;

        public void Create(HudViewLogical hvl, HudData hudData, SessionAdvanced log)
        {
            this.log = log;
            window = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ShowInTaskbar = false,
                ShowActivated = false,
                ResizeMode = ResizeMode.NoResize,
                Title = "HUD " + hudData.TableName
            };
            new WindowInteropHelper(window).Owner = hudData.TableHwnd;

            SetView(hvl, hudData);

            followTimer = new DispatcherTimer(FollowInterval, DispatcherPriority.Background, (s, e) => FollowTable(), window.Dispatcher);
            followTimer.Start();

            isShown = hudData.HandSource != HandSources.Replayer || hudData.IsEditorsPreview;
            FollowTable();
        }

        /// <summary>
        /// A new hand or profile comes with a new logical view, built anew.
        /// </summary>
        public void OnNewHandReceived(HudViewLogical hvl, HudData hudData, Func<bool> shouldShow)
        {
            if (window == null)
                return;

            SetView(hvl, hudData);
            isShown = shouldShow();
            FollowTable();
        }

        /// <summary>
        /// The logical view changed in place: the panels it added get their views, those it
        /// removed lose them.
        /// </summary>
        public void OnHandUpdate(Func<bool> shouldShow)
        {
            if (window == null || hvl == null)
                return;

            UpdateView(hvl);
            isShown = shouldShow();
            FollowTable();
        }

        public void Dispose()
        {
            followTimer?.Stop();
            followTimer = null;
            window?.Close();
            window = null;
        }

        private void SetView(HudViewLogical hvl, HudData hudData)
        {
            this.hvl = hvl;
            this.hudData = hudData;
            shownChildren.Clear();
            hudView = BuildView(hvl);
            window.Content = hudView;
            lastTableArea = null;
        }

        /// <summary>
        /// Places the window over the table's client area and scales the HUD to it; the HUD's
        /// panels are placed anew when the table's size changed.
        /// </summary>
        private void FollowTable()
        {
            if (window == null)
                return;

            try
            {
                var tableArea = hudData.TableHudManager?.GetTableClientArea();
                if (tableArea == null || !isShown)
                {
                    window.Hide();
                    return;
                }

                if (tableArea != lastTableArea)
                {
                    var hudArea = HudScaleHelper.GetHudTableArea(tableArea.Value);
                    if (lastTableArea != null && lastTableArea.Value.Size != tableArea.Value.Size)
                        hvl.OnTableSizeChanged(hudArea);
                    lastTableArea = tableArea;
                    Place(hudArea);
                }

                if (!window.IsVisible)
                    window.Show();
            }
            catch (Exception e)
            {
                log?.LogExceptionUnique("in TableHudViewManager.FollowTable", e);
            }
        }

        /// <summary>
        /// The HUD is laid out at the prescaled size and scaled to the table; the window, in
        /// device-independent units, covers the scaled area.
        /// </summary>
        private void Place(HudTableArea hudArea)
        {
            var fromDevice = PresentationSource.FromVisual(window)?.CompositionTarget?.TransformFromDevice ?? Matrix.Identity;
            var area = hudArea.Area;
            var topLeft = fromDevice.Transform(area.TopLeft);
            var bottomRight = fromDevice.Transform(area.BottomRight);

            window.Left = topLeft.X;
            window.Top = topLeft.Y;
            window.Width = bottomRight.X - topLeft.X;
            window.Height = bottomRight.Y - topLeft.Y;

            if (hudView != null)
            {
                hudView.Width = hudArea.PrescaledArea.Width;
                hudView.Height = hudArea.PrescaledArea.Height;
                hudView.LayoutTransform = new ScaleTransform(hudArea.ScaleX * fromDevice.M11, hudArea.ScaleY * fromDevice.M22);
            }
        }

        private FrameworkElement BuildView(FrameworkElementLogical logical)
        {
            var view = logical.GetRootView();
            logical.RootView = view;
            logical.RequiresUpdate = false;
            if (view == null)
                return null;

            var shown = new List<FrameworkElementLogical>();
            foreach (var child in logical.Children)
            {
                var childView = BuildView(child);
                child.IsInitialized = true;
                if (childView == null)
                    continue;
                logical.AddChild(view, childView);
                shown.Add(child);
            }

            shownChildren[logical] = shown;
            return view;
        }

        /// <summary>
        /// An element that requires an update and has children has had children added or
        /// removed; one without children is built anew in its place.
        /// </summary>
        private void UpdateView(FrameworkElementLogical logical)
        {
            var view = logical.RootView;
            if (view == null)
                return;

            var shown = shownChildren.GetValue(logical) ?? (shownChildren[logical] = new List<FrameworkElementLogical>());
            if (logical.RequiresUpdate)
            {
                foreach (var child in shown.Where(x => !logical.Children.Contains(x)).ToList())
                {
                    logical.RemoveChild(view, child.RootView);
                    shown.Remove(child);
                }

                foreach (var child in logical.Children.Where(x => !shown.Contains(x)).ToList())
                {
                    var childView = BuildView(child);
                    child.IsInitialized = true;
                    if (childView == null)
                        continue;
                    logical.AddChild(view, childView);
                    shown.Add(child);
                }

                logical.RequiresUpdate = false;
            }

            foreach (var child in shown.ToList())
            {
                if (child.RequiresUpdate && child.Children.Count == 0)
                {
                    logical.RemoveChild(view, child.RootView);
                    shown.Remove(child);
                    var childView = BuildView(child);
                    if (childView == null)
                        continue;
                    logical.AddChild(view, childView);
                    shown.Add(child);
                }
                else
                {
                    UpdateView(child);
                }
            }
        }
    }
}
