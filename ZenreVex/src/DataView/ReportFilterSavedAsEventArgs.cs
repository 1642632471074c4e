namespace ZenreVex.DataView
{
    /// <summary>
    /// A report filter saved to a file: the file saved, its path and the path of the file that was
    /// active before, null when the filter saved was a custom one.
    /// </summary>
    public class ReportFilterSavedAsEventArgs
    {
        public ReportFilterSavedAsEventArgs(ReportFilterFileInfo reportFilterFileInfo, string previousPath)
        {
            ReportFilterFileInfo = reportFilterFileInfo;
            PreviousPath = previousPath;
        }

        public ReportFilterFileInfo ReportFilterFileInfo { get; }

        public string NewPath => ReportFilterFileInfo.FileName;

        public string PreviousPath { get; }
    }
}
