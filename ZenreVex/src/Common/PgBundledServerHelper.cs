using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Gurock.SmartInspect;

namespace ZenreVex.Common
{
    /// <summary>
    /// Checks, starts and stops the PostgreSQL server shipped with the program, through its pg_ctl.
    /// </summary>
    public static class PgBundledServerHelper
    {
        /// <summary>
        /// The bin folder of the bundled server, beside the program. Settable so that another
        /// installation's pg_ctl can be used.
        /// </summary>
        public static string PgsqlBinDirectory { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pgsql", "bin");

        private static string PgCtlPath => Path.Combine(PgsqlBinDirectory, Path.DirectorySeparatorChar == '\\' ? "pg_ctl.exe" : "pg_ctl");

        /// <summary>
        /// True when a server is running on the data directory. False as well when pg_ctl cannot be
        /// run at all, since then there is no bundled server to stop.
        /// </summary>
        public static bool IsServerActive(string dataDirectory, Session session)
        {
            int exitCode;
            string output;
            try
            {
                exitCode = RunPgCtl($"status -D {Quote(dataDirectory)}", true, out output);
            }
            catch (Win32Exception ex)
            {
                session.LogException($"Can't run {PgCtlPath}", ex);
                return false;
            }

            // pg_ctl status exits with 0 when the server runs, 3 when it does not, 4 when the data
            // directory is missing or unreadable.
            session.LogMessage($"pg_ctl status exited with {exitCode}: {output}");
            return exitCode == 0;
        }

        /// <summary>
        /// Stops the server in fast mode (open transactions are rolled back and clients disconnected)
        /// and waits until it has stopped. A failure is logged, not thrown, so shutdown goes on.
        /// </summary>
        public static void StopServer(string dataDirectory, Session session)
        {
            var exitCode = RunPgCtl($"stop -D {Quote(dataDirectory)} -m fast -w", true, out var output);

            if (exitCode == 0)
                session.LogMessage("pg_ctl stop: " + output);
            else
                session.LogWarning($"pg_ctl stop exited with {exitCode}: {output}");
        }

        /// <summary>
        /// Starts the server on the port and waits until it accepts connections. The server's own
        /// output goes to pg_ctl.log in the data directory.
        /// </summary>
        public static void StartServer(string dataDirectory, int port)
        {
            var logFile = Path.Combine(dataDirectory, "pg_ctl.log");

            LogSessions.Database.LogMessage($"Starting bundled server on port {port}, data directory {dataDirectory}");

            // pg_ctl's output is not captured here: the server it starts inherits pg_ctl's handles,
            // and a captured stream would stay open until the server stops.
            var exitCode = RunPgCtl($"start -D {Quote(dataDirectory)} -l {Quote(logFile)} -w -o \"-p {port}\"", false, out _);

            if (exitCode != 0)
            {
                var serverLog = File.Exists(logFile) ? ReadTail(logFile, 4000) : "";
                LogSessions.Database.LogWarning($"pg_ctl start exited with {exitCode}: {serverLog}");
                throw new InvalidOperationException($"The bundled database server did not start (pg_ctl exited with {exitCode}). {serverLog}");
            }

            LogSessions.Database.LogMessage("Bundled server started");
        }

        private static int RunPgCtl(string arguments, bool captureOutput, out string output)
        {
            var startInfo = new ProcessStartInfo(PgCtlPath, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = captureOutput,
                RedirectStandardError = captureOutput
            };

            using (var process = Process.Start(startInfo))
            {
                output = null;
                if (captureOutput)
                {
                    // Standard error is read alongside, so neither pipe can fill up and block pg_ctl.
                    var error = process.StandardError.ReadToEndAsync();
                    output = (process.StandardOutput.ReadToEnd() + error.Result).Trim();
                }

                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line rules; backslashes before the closing
        /// quote are doubled so that they stay backslashes.
        /// </summary>
        private static string Quote(string value)
        {
            var trailingBackslashes = value.Length - value.TrimEnd('\\').Length;
            return "\"" + value + new string('\\', trailingBackslashes) + "\"";
        }

        private static string ReadTail(string path, int maxLength)
        {
            // The running server may still hold the file open for writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var text = reader.ReadToEnd();
                return text.Length > maxLength ? text.Substring(text.Length - maxLength) : text;
            }
        }
    }
}
