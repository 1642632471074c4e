namespace ZenreVex.Common
{
    /// <summary>
    /// A data context that accepts dropped objects of type T. OnDragOver tells whether the object
    /// may be dropped here now; Receive takes it when it is.
    /// </summary>
    public interface IDropReceiver<in T>
    {
        bool OnDragOver(T obj);

        void Receive(T obj);
    }
}
