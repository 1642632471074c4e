using System.IO;

namespace Common
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Creates the directory, with any missing parents, unless it already exists.
        /// </summary>
        public static void CreateIfNotExists(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the directory together with everything in it, if it exists.
        /// </summary>
        public static void DeleteIfExists(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
