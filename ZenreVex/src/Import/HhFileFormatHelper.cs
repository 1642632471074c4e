using ZenreVex.Import.Providers.HandsFromFiles;

namespace ZenreVex.Import
{
    public static class HhFileFormatHelper
    {
        /// <summary>
        /// True for a file the import reads: a text or iPoker XML hand history, or a tournament
        /// summary, all known by their extension.
        /// </summary>
        public static bool HasSupportedHhFileFormat(string file)
        {
            return HandHistoryFilesHelper.HasHandHistoryFileExtension(file);
        }
    }
}
