namespace ZenreVex.Common
{
    /// <summary>
    /// Something shown for one filter, kept by the filter's id.
    /// </summary>
    public interface IFilterContainer
    {
        int FilterId { get; set; }
    }
}
