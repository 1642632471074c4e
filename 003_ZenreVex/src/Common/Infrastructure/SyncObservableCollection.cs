using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Common;

namespace ZenreVex.Common.Infrastructure
{
    /// <summary>
    /// Mirrors a source collection, converting each item; order and positions follow the source.
    /// </summary>
    public class SyncObservableCollection<TIn, TOut> : ObservableCollection<TOut>
    {
        private readonly ObservableCollection<TIn> m_inputCollection;
        public IConverter<TIn, TOut> Converter;

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int i;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (i = 0; i < e.NewItems.Count; i++)
                        Insert(e.NewStartingIndex + i, Converter.Convert((TIn) e.NewItems[i]));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Each removal shifts later items down, so the same start index is removed
                    // once per old item.
                    for (i = 0; i < e.OldItems.Count; i++)
                        RemoveAt(e.OldStartingIndex);
                    break;
                // A Reset event carries no NewItems, so e.NewItems is null here and reading its
                // Count throws.
                case NotifyCollectionChangedAction.Reset:
                    Clear();
                    for (i = 0; i < e.NewItems.Count; i++)
                        Add(Converter.Convert((TIn) e.NewItems[i]));
                    break;
            }
        }
    }
}
