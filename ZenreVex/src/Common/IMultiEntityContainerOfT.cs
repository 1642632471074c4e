namespace ZenreVex.Common
{
    /// <summary>
    /// Something that shows one entity of type T, kept by its id.
    /// </summary>
    public interface IMultiEntityContainer<T> : IMultiEntityContainer where T : MultiEntity
    {
        new int EntityId { get; set; }
    }
}
