namespace Common
{
    public static class FileHelper
    {
        /// <summary>
        /// The directory part of a file path: everything before the last '\' or '/'; for
        /// example "C:\hh\R\2024\T.txt" gives "C:\hh\R\2024". A bare file name gives "".
        /// </summary>
        public static string GetDirFromPath(string path)
        {
            int separatorIndex = path.LastIndexOfAny(new[] { '\\', '/' });
            return separatorIndex < 0 ? string.Empty : path.Substring(0, separatorIndex);
        }
    }
}
