namespace ZenreVex.DataView
{
    /// <summary>
    /// Turns a report row's group key into the text shown as the row title.
    /// </summary>
    public interface IReportRowTitleConverter
    {
        string Convert(object rowTitle);

        bool CanConvert(object rowTitle);
    }
}
