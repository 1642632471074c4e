namespace ZenreVex.Common
{
    /// <summary>
    /// Something that shows one entity, kept by its id.
    /// </summary>
    public interface IMultiEntityContainer
    {
        int EntityId { get; }
    }
}
