// Stand-in for SmartInspect's Gurock.SmartInspect.Session (SmartInspect is served by no registry).
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// A named log channel: every entry carries the session name. An inactive session, or one whose
    /// parent is disabled, writes nothing.
    /// </summary>
    public class Session
    {
        public Session(SmartInspect parent, string name)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Name = name;
            Active = true;
        }

        private readonly System.Collections.Generic.Dictionary<string, int> counters = new System.Collections.Generic.Dictionary<string, int>();

        public SmartInspect Parent { get; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public void LogMessage(string title)
        {
            Write(Level.Message, title, null);
        }

        /// <summary>
        /// The title is a composite format string filled with args, as string.Format does.
        /// </summary>
        public void LogMessage(string title, params object[] args)
        {
            Write(Level.Message, string.Format(title, args), null);
        }

        public void LogStackTrace(string title, System.Diagnostics.StackTrace stackTrace)
        {
            Write(Level.Message, title, stackTrace?.ToString() ?? "null");
        }

        public void LogWarning(string title)
        {
            Write(Level.Warning, title, null);
        }

        public void LogError(string title)
        {
            Write(Level.Error, title, null);
        }

        /// <summary>
        /// Whether the session writes anything: it is active and its parent is enabled.
        /// </summary>
        public bool IsOn()
        {
            return Active && Parent.Enabled;
        }

        public void EnterThread(string threadName)
        {
            Write(Level.Message, "Enter thread: " + threadName, null);
        }

        public void LeaveThread(string threadName)
        {
            Write(Level.Message, "Leave thread: " + threadName, null);
        }

        /// <summary>
        /// Counts one more of name in this session and logs the count.
        /// </summary>
        public void IncCounter(string name)
        {
            int count;
            lock (counters)
            {
                counters.TryGetValue(name, out count);
                counters[name] = ++count;
            }
            Write(Level.Message, name + " = " + count, null);
        }

        /// <summary>
        /// Logs what the viewer context holds under the title.
        /// </summary>
        public void LogCustomContext(string title, LogEntryType logEntryType, ViewerContext context)
        {
            Write(Level.Message, title, context?.ViewerData);
        }

        /// <summary>
        /// Logged as an error: the title, then the exception's type, message, inner exceptions and
        /// stack trace.
        /// </summary>
        public void LogException(string title, Exception ex)
        {
            Write(Level.Error, title, ex?.ToString() ?? "null");
        }

        public void LogException(string title, Exception ex, Level level)
        {
            Write(level, title, ex?.ToString() ?? "null");
        }

        public void WatchInt(string name, int value)
        {
            Write(Level.Message, name + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture), null);
        }

        public void WatchDouble(string name, double value)
        {
            Write(Level.Message, name + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture), null);
        }

        public void LogInt(string name, int value)
        {
            Write(Level.Message, name + " = " + value, null);
        }

        /// <summary>
        /// A one-line value is logged as name = "value"; a value spanning lines follows the name on
        /// lines of its own.
        /// </summary>
        public void LogString(string name, string value)
        {
            if (value == null)
                Write(Level.Message, name + " = null", null);
            else if (value.IndexOf('\n') < 0)
                Write(Level.Message, name + " = \"" + value + "\"", null);
            else
                Write(Level.Message, name + " =", value);
        }

        /// <summary>
        /// Strings and other simple values are logged as their text; any other object as one
        /// "member = value" line per public field and readable property.
        /// </summary>
        public void LogObject(string title, object instance)
        {
            Write(Level.Message, title, DescribeObject(instance));
        }

        /// <summary>
        /// Logs the operating system, runtime, machine and process this program runs on.
        /// </summary>
        public void LogSystem()
        {
            var details = new StringBuilder();
            details.AppendLine("Operating system = " + Environment.OSVersion.VersionString);
            details.AppendLine("64-bit operating system = " + Environment.Is64BitOperatingSystem);
            details.AppendLine("64-bit process = " + Environment.Is64BitProcess);
            details.AppendLine("Runtime version = " + Environment.Version);
            details.AppendLine("Machine name = " + Environment.MachineName);
            details.AppendLine("User name = " + Environment.UserName);
            details.AppendLine("Processor count = " + Environment.ProcessorCount);
            details.AppendLine("Current directory = " + Environment.CurrentDirectory);
            details.Append("Working set (MB) = " + Environment.WorkingSet / (1024 * 1024));
            Write(Level.Message, "System information", details.ToString());
        }

        public void EnterMethod(string methodName)
        {
            Write(Level.Message, "Enter: " + methodName, null);
        }

        public void LeaveMethod(string methodName)
        {
            Write(Level.Message, "Leave: " + methodName, null);
        }

        /// <summary>
        /// Marks the point from which a log viewer shows the log afresh; in the file it is a line
        /// of its own.
        /// </summary>
        public void ClearAll()
        {
            Write(Level.Message, "Clear all", null);
        }

        /// <summary>
        /// Writes one entry through the parent; details, when given, follow the title on lines of
        /// their own.
        /// </summary>
        protected void Write(Level level, string title, string details)
        {
            if (!Active)
                return;
            Parent.Write(Name, level, title, details);
        }

        private static string DescribeObject(object instance)
        {
            if (instance == null)
                return "null";

            var type = instance.GetType();
            if (instance is string || type.IsPrimitive || type.IsEnum || instance is decimal || instance is DateTime || instance is TimeSpan || instance is Guid)
                return instance.ToString();

            var text = new StringBuilder();
            if (instance is IEnumerable items)
            {
                foreach (var item in items)
                    text.AppendLine(item?.ToString() ?? "null");
                return text.ToString().TrimEnd('\r', '\n');
            }

            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                text.AppendLine(field.Name + " = " + (field.GetValue(instance) ?? "null"));
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                object value;
                try
                {
                    value = property.GetValue(instance, null) ?? "null";
                }
                catch (TargetInvocationException e)
                {
                    value = "<" + e.InnerException?.GetType().Name + ": " + e.InnerException?.Message + ">";
                }
                text.AppendLine(property.Name + " = " + value);
            }
            return text.Length == 0 ? instance.ToString() : text.ToString().TrimEnd('\r', '\n');
        }
    }
}
