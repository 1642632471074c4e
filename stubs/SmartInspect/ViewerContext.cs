// Stand-in for SmartInspect's viewer contexts (Gurock.SmartInspect.ViewerContext,
// InspectorViewerContext, DataViewerContext); SmartInspect is served by no registry.
using System;
using System.Text;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// The details of a custom log entry, built up as text.
    /// </summary>
    public abstract class ViewerContext : IDisposable
    {
        protected readonly StringBuilder Data = new StringBuilder();

        public string ViewerData => Data.ToString();

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Groups of key = value lines.
    /// </summary>
    public class InspectorViewerContext : ViewerContext
    {
        public void StartGroup(string group)
        {
            Data.AppendLine("[" + group + "]");
        }

        public void AppendKeyValue(string key, string value)
        {
            Data.AppendLine(key + " = " + value);
        }
    }

    /// <summary>
    /// Plain text.
    /// </summary>
    public class DataViewerContext : ViewerContext
    {
        public void AppendText(string text)
        {
            Data.Append(text);
        }

        public void AppendLine(string line)
        {
            Data.AppendLine(line);
        }
    }
}
