namespace Common
{
    /// <summary>
    /// Reads the value of a key for a KeyValueCache.
    /// </summary>
    public interface IItemLoader<TKey, TValue>
    {
        TValue LoadItem(TKey key);
    }
}
