namespace Common
{
    /// <summary>
    /// A view model that knows the view model it belongs to.
    /// </summary>
    public interface IHasParent
    {
        object Parent { get; }
    }
}
