namespace Common
{
    /// <summary>
    /// A typed copy of the object.
    /// </summary>
    public interface ICloneable<T>
    {
        T Clone();
    }
}
