using System;
using System.IO;
using Common.CompositeEvents;
using ProtoBuf;

namespace Common
{
    /// <summary>
    /// Settings kept in one file of their own: ConfigDbServer is stored in
    /// ConfigDirectory\DbServer.cg.
    /// </summary>
    public abstract class SingleFileObject<T> : SingleFileObject where T : SingleFileObject<T>
    {
        public string Path
        {
            get
            {
                string name = typeof(T).Name;
                return $"{ConfigDirectory}\\{(name.StartsWith("Config") ? name.Substring("Config".Length) : name)}.cg";
            }
        }

        /// <summary>
        /// Fills this instance from its file and returns it; without a file it keeps its defaults.
        /// </summary>
        public virtual T Load()
        {
            if (!File.Exists(Path))
                return (T)this;
            using (var stream = File.OpenRead(Path))
                return Serializer.Merge(stream, (T)this);
        }

        public void Save()
        {
            Directory.CreateDirectory(ConfigDirectory);
            using (var stream = File.Create(Path))
                Serializer.Serialize(stream, (T)this);
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish((T)this);
        }
    }

    public abstract class SingleFileObject
    {
        /// <summary>
        /// The folder every settings file is kept in.
        /// </summary>
        public static string ConfigDirectory = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\CalsaLia\\Config";
    }
}
