namespace ZenreVex.Common
{
    /// <summary>
    /// An entity as it sits in a folder tree of entities.
    /// </summary>
    public class MultiEntityTreeItem<T> where T : MultiEntity
    {
        public MultiEntityTreeItem(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }
    }
}
