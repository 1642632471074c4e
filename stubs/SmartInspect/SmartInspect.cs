// Stand-in for SmartInspect's Gurock.SmartInspect.SmartInspect (SmartInspect is served by no registry).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// The logger that sessions write through. While Enabled, each entry becomes text lines in the
    /// file that the file(...) protocol of Connections names, for example
    /// file(filename="C:\logs\log.sil", maxsize="1000MB", rotate=weekly). Other protocols, such as
    /// pipe() to a log viewer, have no listener in this stand-in and are passed over.
    /// </summary>
    public class SmartInspect
    {
        private readonly object syncLock = new object();
        private string connections;
        private bool enabled;
        private FileProtocol file;

        public SmartInspect(string appName)
        {
            AppName = appName;
        }

        /// <summary>
        /// Written into every entry.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Protocols separated by commas, each as name(option=value, ...); a value may be quoted.
        /// Throws FormatException when the text cannot be read.
        /// </summary>
        public string Connections
        {
            get { return connections; }
            set
            {
                var parsed = ParseConnections(value ?? string.Empty);
                lock (syncLock)
                {
                    file?.Close();
                    file = parsed;
                    connections = value;
                }
            }
        }

        /// <summary>
        /// Nothing is written while false; turning it off releases the log file.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                lock (syncLock)
                {
                    enabled = value;
                    if (!value)
                        file?.Close();
                }
            }
        }

        /// <summary>
        /// Writes one entry: a line with time, level, application, session, thread and title, then
        /// each line of details indented by a tab. A file that cannot be written is reported to
        /// Trace and the entry dropped, so logging never stops the program.
        /// </summary>
        internal void Write(string sessionName, Level level, string title, string details)
        {
            if (!enabled)
                return;

            var now = DateTime.Now;
            var text = new StringBuilder();
            text.Append(now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))
                .Append(' ').Append(level.ToString().PadRight(7))
                .Append(" [").Append(AppName).Append("] ")
                .Append(sessionName)
                .Append(" #").Append(Thread.CurrentThread.ManagedThreadId)
                .Append(": ");
            AppendLines(text, title ?? string.Empty, false);
            if (details != null)
                AppendLines(text, details, true);

            lock (syncLock)
            {
                if (!enabled || file == null)
                    return;
                try
                {
                    file.Write(text.ToString(), now);
                }
                catch (IOException e)
                {
                    Trace.WriteLine("SmartInspect: cannot write to the log file: " + e.Message);
                    file.Close();
                }
                catch (UnauthorizedAccessException e)
                {
                    Trace.WriteLine("SmartInspect: cannot write to the log file: " + e.Message);
                    file.Close();
                }
            }
        }

        private static void AppendLines(StringBuilder text, string lines, bool indentFirst)
        {
            var split = lines.Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < split.Length; i++)
            {
                if (i > 0 || indentFirst)
                    text.Append('\t');
                text.Append(split[i]).Append(Environment.NewLine);
            }
        }

        /// <summary>
        /// Reads the protocol list and returns the file protocol, or null when there is none.
        /// </summary>
        private static FileProtocol ParseConnections(string connections)
        {
            FileProtocol result = null;
            var i = 0;
            while (true)
            {
                while (i < connections.Length && (char.IsWhiteSpace(connections[i]) || connections[i] == ','))
                    i++;
                if (i >= connections.Length)
                    return result;

                var open = connections.IndexOf('(', i);
                if (open < 0)
                    throw new FormatException($"SmartInspect connections: '(' expected after \"{connections.Substring(i)}\"");
                var protocol = connections.Substring(i, open - i).Trim();
                var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                i = ParseOptions(connections, open + 1, options);

                if (protocol.Equals("file", StringComparison.OrdinalIgnoreCase))
                    result = new FileProtocol(options);
            }
        }

        /// <summary>
        /// Reads option=value pairs up to the closing parenthesis and returns the index after it.
        /// Inside quotes, a doubled quote stands for one quote.
        /// </summary>
        private static int ParseOptions(string text, int i, Dictionary<string, string> options)
        {
            while (true)
            {
                while (i < text.Length && (char.IsWhiteSpace(text[i]) || text[i] == ','))
                    i++;
                if (i >= text.Length)
                    throw new FormatException("SmartInspect connections: ')' expected");
                if (text[i] == ')')
                    return i + 1;

                var equals = text.IndexOf('=', i);
                if (equals < 0)
                    throw new FormatException($"SmartInspect connections: '=' expected after \"{text.Substring(i)}\"");
                var key = text.Substring(i, equals - i).Trim();
                i = equals + 1;
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                    i++;

                var value = new StringBuilder();
                if (i < text.Length && text[i] == '"')
                {
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw new FormatException("SmartInspect connections: closing '\"' expected");
                        if (text[i] == '"')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                value.Append('"');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        value.Append(text[i++]);
                    }
                }
                else
                {
                    while (i < text.Length && text[i] != ',' && text[i] != ')')
                        value.Append(text[i++]);
                }
                options[key] = value.ToString().Trim();
            }
        }
    }
}
