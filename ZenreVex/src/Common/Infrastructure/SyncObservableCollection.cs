/*
 * Keeps a converted mirror of an ObservableCollection. The constructor copies each current item
 * through the converter and then subscribes to the source's CollectionChanged.
 * SourceCollectionChanged replays adds, removes and resets at the source's own positions, so
 * indexes stay aligned.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Common;

namespace ZenreVex.Common.Infrastructure
{
    public class SyncObservableCollection<TIn, TOut> : ObservableCollection<TOut>
    {
        private readonly ObservableCollection<TIn> m_inputCollection;
        public IConverter<TIn, TOut> Converter;

        /// <summary>
        /// Starts with the converted items of the source and follows its later changes.
        /// </summary>
        public SyncObservableCollection(ObservableCollection<TIn> inputCollection, IConverter<TIn, TOut> converter)
        {
            m_inputCollection = inputCollection;
            Converter = converter;

            foreach (TIn item in m_inputCollection)
                Add(Converter.Convert(item));

            // Subscribing after the first copy means the source now holds a reference to this
            // mirror through the handler.
            m_inputCollection.CollectionChanged += SourceCollectionChanged;
        }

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
                    for (i = 0; i < e.OldItems.Count; i++)
                        RemoveAt(e.OldStartingIndex);
                    break;
                // A Reset event carries no NewItems, so the mirror is rebuilt from the source as it
                // now stands.
                case NotifyCollectionChangedAction.Reset:
                    Clear();
                    foreach (TIn item in m_inputCollection)
                        Add(Converter.Convert(item));
                    break;
            }
        }
    }
}
