namespace ZenreVex.Import
{
    /// <summary>
    /// Also told of every item an enumeration worker has handled.
    /// </summary>
    public interface IEnumerationWorkerObserver<T> : IWorkerObserver
    {
        void OnItemHandled(T item);
    }
}
