using System;
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// A log session that can also log a failure only the first time it happens, so a fault that
    /// repeats on every render or every hand fills one entry rather than the whole log.
    /// </summary>
    public class SessionAdvanced : Session
    {
        private readonly HashSet<string> loggedKeys = new HashSet<string>();

        public SessionAdvanced(SmartInspect parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Logs the exception at level unless this session already logged one under the same key;
        /// a null key means the title is the key.
        /// </summary>
        public void LogExceptionUnique(string title, Exception ex, string key = null, Level level = Level.Error)
        {
            lock (loggedKeys)
            {
                if (!loggedKeys.Add(key ?? title))
                    return;
            }
            Write(level, title, ex?.ToString() ?? "null");
        }

        /// <summary>
        /// Logs the error at level unless this session already logged one under the same key; a
        /// null key means the title is the key.
        /// </summary>
        public void LogErrorUnqiue(string title, string key = null, Level level = Level.Error)
        {
            lock (loggedKeys)
            {
                if (!loggedKeys.Add(key ?? title))
                    return;
            }
            Write(level, title, null);
        }
    }
}
