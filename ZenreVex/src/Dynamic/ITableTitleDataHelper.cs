using ClientServerCommon;

namespace ZenreVex.Dynamic
{
    /// <summary>
    /// Reads a table window's title.
    /// </summary>
    public interface ITableTitleDataHelper
    {
        /// <summary>
        /// The table's name as hand histories write it.
        /// </summary>
        string GetTableName(string tableTitle);

        TableTitleData GetTableTitleData(string tableTitle);
    }
}
