namespace Common
{
    /// <summary>
    /// Converts one object into another representation.
    /// </summary>
    public interface IConverter<TIn, TOut>
    {
        TOut Convert(TIn input);
    }
}
