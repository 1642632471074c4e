using System;
using System.Collections.Generic;
using System.IO;
using Gurock.SmartInspect;
using Npgsql;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Remembers the hand history files an import is done with, by path, size and last write
    /// time, in imported_files; and, in memory, the files an import is reading now, so two imports
    /// do not read the same file at once.
    /// </summary>
    public static class ImportedFilesService
    {
        private static readonly HashSet<string> importingFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True when the file, as it is now, was imported, or another import is reading it. If not,
        /// the file is marked as being imported until MarkFileAsImported, unless
        /// skipMarkAsImporting. An error is logged and counts as not imported.
        /// </summary>
        public static bool IsFileImportedOrCatch(string file, bool skipMarkAsImporting = false)
        {
            try
            {
                var path = Path.GetFullPath(file);

                lock (importingFiles)
                {
                    if (importingFiles.Contains(path))
                        return true;
                }

                var info = new FileInfo(path);
                var imported = "SELECT count(*) FROM imported_files WHERE file_path = :file_path AND file_size = :file_size AND last_write_time = :last_write_time"
                    .ExecuteInt(
                        new NpgsqlParameter("file_path", path),
                        new NpgsqlParameter("file_size", info.Length),
                        new NpgsqlParameter("last_write_time", TruncateToMicroseconds(info.LastWriteTime))) > 0;

                if (!imported && !skipMarkAsImporting)
                {
                    lock (importingFiles)
                    {
                        if (!importingFiles.Add(path))
                            return true;
                    }
                }

                return imported;
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogExceptionUnique("in ImportedFilesService.IsFileImportedOrCatch", ex, null, Level.Warning);
                return false;
            }
        }

        /// <summary>
        /// Records the file as it is now, so it is skipped until it changes.
        /// </summary>
        public static void MarkFileAsImported(string file)
        {
            var path = Path.GetFullPath(file);

            try
            {
                var info = new FileInfo(path);
                @"INSERT INTO imported_files (file_path, file_size, last_write_time) VALUES (:file_path, :file_size, :last_write_time)
ON CONFLICT (file_path) DO UPDATE SET file_size = EXCLUDED.file_size, last_write_time = EXCLUDED.last_write_time"
                    .ExecuteNonQuery(
                        new NpgsqlParameter("file_path", path),
                        new NpgsqlParameter("file_size", info.Length),
                        new NpgsqlParameter("last_write_time", TruncateToMicroseconds(info.LastWriteTime)));
            }
            finally
            {
                lock (importingFiles)
                {
                    importingFiles.Remove(path);
                }
            }
        }

        /// <summary>
        /// PostgreSQL keeps timestamps to the microsecond, so the time compared is cut to that.
        /// </summary>
        private static DateTime TruncateToMicroseconds(DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % 10, time.Kind);
        }
    }
}
