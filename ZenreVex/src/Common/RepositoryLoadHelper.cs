/*
 * Builds a repository for T rooted at the folder's full path and fills it with the entity of every
 * MultiEntityTreeItem<T> returned by GetAllChildren; other kinds of children are skipped.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class RepositoryLoadHelper
    {
        #region Static

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Repository<T> LoadRepositoryFromRootFolder<T>(MultiEntityRootFolder<T> rootFolder)
            where T : MultiEntity
        {
            var rep = new Repository<T>(new SaveLoadObjectProto(), rootFolder.GetFullPath(), PathsProvider.GetExtension<T>(), PathsProvider.BinDirectory);
            rootFolder.GetAllChildren().OfType<MultiEntityTreeItem<T>>().ForEach(x =>
            {
                rep.AddObject(x.Entity);
            });
            return rep;
        }

        #endregion
    }
}
