using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// A scrolling list of hand rows (HandView) over the HandViewsLazyCollection that is its
    /// DataContext. Hands are loaded a page at a time: the next page whenever the list is
    /// scrolled near its end or is not yet filled, until every hand is loaded.
    /// </summary>
    public class HandListView : ScrollViewer
    {
        private const int HandsPerPage = 10;

        private readonly StackPanel rowsPanel = new StackPanel();
        private bool isLoading;

        public HandListView() : this(new HandViewsLazyCollection(new List<HandIdViewProps>()))
        {
        }

        public HandListView(HandViewsLazyCollection hands)
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Content = rowsPanel;
            DataContext = hands;
            foreach (HandViewProps props in hands)
                rowsPanel.Children.Add(CreateRow(props, rowsPanel.Children.Count > 0));
            hands.CollectionChanged += OnHandsChanged;
            ScrollChanged += (s, e) => LoadNextPageIfAtEnd();
            Loaded += (s, e) => LoadNextPageIfAtEnd();
        }

        public HandViewsLazyCollection Hands => (HandViewsLazyCollection)DataContext;

        public static HandListView Create(List<HandIdViewProps> hands)
        {
            return new HandListView(new HandViewsLazyCollection(hands));
        }

        public static HandListView Create(IEnumerable<HandViewProps> hands)
        {
            return new HandListView(new HandViewsLazyCollection(hands.ToList()));
        }

        /// <summary>
        /// Keeps the list no taller than a popup may be on the screen under the mouse, so that a
        /// long list scrolls inside its popup.
        /// </summary>
        public HandListView RestrictHeight()
        {
            MaxHeight = PopupHeightHelper.GetPopupMaxHeight(WorkingAreaProvider.GetMonitorAreaUnderMouse().Height);
            return this;
        }

        private static HandView CreateRow(HandViewProps props, bool withSeparator)
        {
            var row = new HandView(props);
            if (withSeparator)
                row.ShowSeparator();
            return row;
        }

        private void OnHandsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A hand put on top pushes the former first row down, which then needs the
                    // separator the first row goes without.
                    if (e.NewStartingIndex == 0 && rowsPanel.Children.Count > 0)
                        ((HandView)rowsPanel.Children[0]).ShowSeparator();
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        int index = e.NewStartingIndex + i;
                        rowsPanel.Children.Insert(index, CreateRow((HandViewProps)e.NewItems[i], index > 0));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    rowsPanel.Children.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    break;
                default:
                    rowsPanel.Children.Clear();
                    foreach (HandViewProps props in Hands)
                        rowsPanel.Children.Add(CreateRow(props, rowsPanel.Children.Count > 0));
                    break;
            }
        }

        private async void LoadNextPageIfAtEnd()
        {
            // Near the end is within half a screen of it; a list shorter than its view is there.
            if (isLoading || !Hands.HasItemsToLoad() || VerticalOffset + ViewportHeight < ExtentHeight - ViewportHeight / 2)
                return;

            isLoading = true;
            int loaded;
            try
            {
                loaded = await Hands.LoadNextAsync(HandsPerPage);
            }
            finally
            {
                isLoading = false;
            }

            // New rows change the extent, which checks again once they are laid out; when no hand
            // of the page could be read nothing changes, so the next page is asked for here.
            if (loaded == 0)
                LoadNextPageIfAtEnd();
        }
    }
}
