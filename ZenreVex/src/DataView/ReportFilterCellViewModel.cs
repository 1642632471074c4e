using System;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One chip under a report's filter: the text of a criterion that differs from the default and
    /// the action that puts that criterion back to its default in a filter.
    /// </summary>
    public class ReportFilterCellViewModel : ObservableObject
    {
        public ReportFilterCellViewModel(string text, Action<ReportFilter> clearValueAction)
        {
            Text = text;
            ClearValueAction = clearValueAction;
        }

        public string Text { get; }

        public Action<ReportFilter> ClearValueAction { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
