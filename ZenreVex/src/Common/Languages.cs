namespace ZenreVex.Common
{
    /// <summary>
    /// The languages the program is translated into; the names are shown as they are in the
    /// language list.
    /// </summary>
    public enum Languages
    {
        English,
        Русский
    }
}
