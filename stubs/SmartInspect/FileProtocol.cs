// Stand-in for SmartInspect's file protocol (SmartInspect is served by no registry).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// Appends log text to the file named by the filename option (default log.sil). With rotate,
    /// a file left from an earlier period is moved aside under that period's start, as
    /// log-2024-05-13.sil, before the period's first entry. With maxsize (a number of KB, or with a
    /// KB, MB or GB suffix), a file that would grow past it is moved aside as log-old.sil, replacing
    /// the one moved before. Callers serialize access.
    /// </summary>
    internal sealed class FileProtocol
    {
        private static readonly Encoding encoding = new UTF8Encoding(false);

        private readonly string fileName;
        private readonly long maxSize;
        private readonly FileRotate rotate;
        private StreamWriter writer;
        private DateTime writerPeriod;

        public FileProtocol(Dictionary<string, string> options)
        {
            fileName = options.TryGetValue("filename", out var name) && name.Length > 0 ? name : "log.sil";
            maxSize = options.TryGetValue("maxsize", out var size) ? ParseSize(size) : 0;
            rotate = options.TryGetValue("rotate", out var period) ? ParseRotate(period) : FileRotate.None;
        }

        public void Write(string text, DateTime time)
        {
            var period = PeriodStart(time);
            if (writer != null && period != writerPeriod)
                Close();

            if (writer == null && rotate != FileRotate.None && File.Exists(fileName))
            {
                var filePeriod = PeriodStart(File.GetLastWriteTime(fileName));
                if (filePeriod < period)
                    MoveAside(PeriodFileName(filePeriod), false);
            }

            if (maxSize > 0)
            {
                var length = writer != null ? writer.BaseStream.Length : File.Exists(fileName) ? new FileInfo(fileName).Length : 0;
                if (length > 0 && length + encoding.GetByteCount(text) > maxSize)
                {
                    Close();
                    MoveAside(WithSuffix(fileName, "-old"), true);
                }
            }

            if (writer == null)
            {
                var stream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                writer = new StreamWriter(stream, encoding) { AutoFlush = true };
                writerPeriod = period;
            }
            writer.Write(text);
        }

        public void Close()
        {
            writer?.Dispose();
            writer = null;
        }

        /// <summary>
        /// The start of the rotation period holding time; weeks start on Monday. Without rotation
        /// every time is in one period.
        /// </summary>
        private DateTime PeriodStart(DateTime time)
        {
            switch (rotate)
            {
                case FileRotate.Hourly:
                    return time.Date.AddHours(time.Hour);
                case FileRotate.Daily:
                    return time.Date;
                case FileRotate.Weekly:
                    return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
                case FileRotate.Monthly:
                    return new DateTime(time.Year, time.Month, 1);
                default:
                    return DateTime.MinValue;
            }
        }

        private string PeriodFileName(DateTime period)
        {
            var format = rotate == FileRotate.Hourly ? "yyyy-MM-dd-HH" : rotate == FileRotate.Monthly ? "yyyy-MM" : "yyyy-MM-dd";
            return WithSuffix(fileName, "-" + period.ToString(format, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Moves the log file to target; an existing target is replaced, or else kept and a
        /// numbered name (target-1, target-2, ...) used instead.
        /// </summary>
        private void MoveAside(string target, bool replace)
        {
            if (!File.Exists(fileName))
                return;
            if (replace)
            {
                if (File.Exists(target))
                    File.Delete(target);
            }
            else
            {
                var free = target;
                for (var i = 1; File.Exists(free); i++)
                    free = WithSuffix(target, "-" + i);
                target = free;
            }
            File.Move(fileName, target);
        }

        private static string WithSuffix(string path, string suffix)
        {
            var extension = Path.GetExtension(path);
            return path.Substring(0, path.Length - extension.Length) + suffix + extension;
        }

        private static long ParseSize(string text)
        {
            text = text.Trim().ToUpperInvariant();
            long factor = 1024;
            if (text.EndsWith("GB"))
                factor = 1024L * 1024 * 1024;
            else if (text.EndsWith("MB"))
                factor = 1024L * 1024;
            if (text.EndsWith("KB") || text.EndsWith("MB") || text.EndsWith("GB"))
                text = text.Substring(0, text.Length - 2).Trim();

            if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var size) || size < 0)
                throw new FormatException($"SmartInspect connections: maxsize \"{text}\" is not a size");
            return size * factor;
        }

        private static FileRotate ParseRotate(string text)
        {
            if (!Enum.TryParse(text.Trim(), true, out FileRotate result) || !Enum.IsDefined(typeof(FileRotate), result))
                throw new FormatException($"SmartInspect connections: rotate \"{text}\" is not none, hourly, daily, weekly or monthly");
            return result;
        }
    }
}
