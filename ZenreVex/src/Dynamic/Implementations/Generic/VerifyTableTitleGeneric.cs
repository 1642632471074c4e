namespace ZenreVex.Dynamic.Implementations.Generic
{
    /// <summary>
    /// A table's title names the table before the stakes; the lobby's and the cashier's do not
    /// have stakes.
    /// </summary>
    public class VerifyTableTitleGeneric : IVerifyTableTitle
    {
        private readonly ITableTitleDataHelper tableTitleDataHelper;

        public VerifyTableTitleGeneric(ITableTitleDataHelper tableTitleDataHelper)
        {
            this.tableTitleDataHelper = tableTitleDataHelper;
        }

        public bool IsTableTitle(string tableTitle)
        {
            return !string.IsNullOrWhiteSpace(tableTitle)
                   && tableTitleDataHelper.GetTableName(tableTitle).Length > 0
                   && tableTitleDataHelper.GetTableTitleData(tableTitle).BBAmount > 0;
        }
    }
}
