using System.Collections.Generic;

namespace ZenreVex.Common
{
    /// <summary>
    /// The top of a folder tree of entities of one type, kept in a directory on disk. Its children
    /// are entity items and sub-folders, each sub-folder a tree of its own.
    /// </summary>
    public class MultiEntityRootFolder<T> where T : MultiEntity
    {
        private readonly string fullPath;

        public MultiEntityRootFolder(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public List<object> Children { get; } = new List<object>();

        public string GetFullPath()
        {
            return fullPath;
        }

        /// <summary>
        /// Every child at any depth, each folder before its own children.
        /// </summary>
        public IEnumerable<object> GetAllChildren()
        {
            foreach (object child in Children)
            {
                yield return child;

                if (child is MultiEntityRootFolder<T> folder)
                {
                    foreach (object descendant in folder.GetAllChildren())
                        yield return descendant;
                }
            }
        }
    }
}
