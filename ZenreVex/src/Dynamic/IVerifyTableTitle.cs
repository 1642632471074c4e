namespace ZenreVex.Dynamic
{
    /// <summary>
    /// Tells a table window's title from the titles of the client's other windows.
    /// </summary>
    public interface IVerifyTableTitle
    {
        bool IsTableTitle(string tableTitle);
    }
}
