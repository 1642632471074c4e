using System;
using Npgsql;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Writes items into a table of the current database through one binary COPY. The COPY starts
    /// with the first Write and is committed by Dispose; nothing is visible in the table before
    /// then. A subclass writes each item's columns, in the order of the COPY's column list.
    /// </summary>
    public abstract class PgCopyIn<T> : IDisposable
    {
        private readonly string copyCommand;
        private readonly object lockObject = new object();
        private NpgsqlConnection connection;
        private NpgsqlBinaryImporter importer;
        private bool isFaulted;
        private bool isDisposed;

        /// <param name="copyCommand">e.g. "COPY hands (date_played, room_id) FROM STDIN (FORMAT BINARY)"</param>
        protected PgCopyIn(string copyCommand)
        {
            this.copyCommand = copyCommand ?? throw new ArgumentNullException(nameof(copyCommand));
        }

        /// <summary>
        /// Writes the item's columns into the row already started on the writer.
        /// </summary>
        protected abstract void WriteIntoStream(T item, NpgsqlBinaryImporter writer);

        /// <summary>
        /// Adds one row. A row that fails halfway cannot be taken back, so after a failure the
        /// whole COPY is cancelled: later writes throw and Dispose saves nothing.
        /// </summary>
        public void Write(T item)
        {
            lock (lockObject)
            {
                if (isDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                if (isFaulted)
                    throw new InvalidOperationException("The copy was cancelled after a row failed to be written");

                if (importer == null)
                {
                    connection = ConnectionProvider.OpenConnection();
                    importer = connection.BeginBinaryImport(copyCommand);
                }

                try
                {
                    importer.StartRow();
                    WriteIntoStream(item, importer);
                }
                catch
                {
                    isFaulted = true;
                    throw;
                }
            }
        }

        /// <summary>
        /// Commits the rows written, unless a row failed.
        /// </summary>
        public void Dispose()
        {
            lock (lockObject)
            {
                if (isDisposed)
                    return;

                isDisposed = true;

                try
                {
                    if (importer != null && !isFaulted)
                        importer.Complete();
                    else if (isFaulted)
                        LogSessions.Import.LogWarning($"{GetType().Name}: copy cancelled after a failed row");
                }
                finally
                {
                    // Disposing an importer that was not completed cancels the COPY.
                    importer?.Dispose();
                    connection?.Dispose();
                }
            }
        }
    }
}
