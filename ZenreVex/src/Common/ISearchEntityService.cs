namespace ZenreVex.Common
{
    /// <summary>
    /// Lets the user pick one loaded entity of a type by searching its name. Registered in
    /// Workflow under ISearchEntityService&lt;T&gt;.
    /// </summary>
    public interface ISearchEntityService<T> where T : MultiEntity
    {
        /// <summary>
        /// The chosen entity, or null when the user cancels.
        /// </summary>
        T SearchEntity(string watermark);
    }
}
