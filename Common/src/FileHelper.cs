using System.IO;
using System.Linq;

namespace Common
{
    public static class FileHelper
    {
        /// <summary>
        /// Characters Windows does not allow in a file name, besides the control characters.
        /// </summary>
        static readonly char[] restrictedFileNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// The directory part of a file path: everything before the last '\' or '/'; for
        /// example "C:\hh\R\2024\T.txt" gives "C:\hh\R\2024". A bare file name gives "".
        /// </summary>
        public static string GetDirFromPath(string path)
        {
            int separatorIndex = path.LastIndexOfAny(new[] { '\\', '/' });
            return separatorIndex < 0 ? string.Empty : path.Substring(0, separatorIndex);
        }

        /// <summary>
        /// The file name part of a path, extension included: everything after the last '\' or
        /// '/'; for example "C:\hh\R\T.txt" gives "T.txt". A bare file name is returned as it is.
        /// </summary>
        public static string GetJustFileName(string path)
        {
            int separatorIndex = path.LastIndexOfAny(new[] { '\\', '/' });
            return path.Substring(separatorIndex + 1);
        }

        /// <summary>
        /// The path the file would have in another directory under the same name; for example
        /// "C:\a\logo.png" and "D:\Images" give "D:\Images\logo.png".
        /// </summary>
        public static string GetFilePathInAnotherDir(string filePath, string directory)
        {
            return Path.Combine(directory, GetJustFileName(filePath));
        }

        /// <summary>
        /// The name with every character Windows does not allow in a file name (\ / : * ? " &lt; &gt;
        /// | and control characters) replaced by '_'; for example "a/b:c" gives "a_b_c". The same on
        /// every system, so a name gives the same file wherever it is made.
        /// </summary>
        public static string ReplaceRestrictedCharsInFileName(string name)
        {
            return new string(name.Select(x => x < ' ' || restrictedFileNameChars.Contains(x) ? '_' : x).ToArray());
        }

        /// <summary>
        /// Deletes the file if it exists.
        /// </summary>
        public static void RemoveIfExists(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// True when the file's text starts, after a byte order mark and white space, with '&lt;',
        /// as an XML document does; false for an empty file.
        /// </summary>
        public static bool IsInXmlFormat(string path)
        {
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), true))
            {
                int c;
                while ((c = reader.Read()) != -1)
                {
                    if (c == '\uFEFF' || char.IsWhiteSpace((char)c))
                        continue;
                    return c == '<';
                }
                return false;
            }
        }
    }
}
