namespace ZenreVex.Common
{
    /// <summary>
    /// Turns a logged value into the text written to the log.
    /// </summary>
    public interface ILogConverter
    {
        string Convert(object obj);
    }
}
