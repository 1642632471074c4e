using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// Saves objects to files and loads them back as XML, with the framework's XmlSerializer:
    /// public types with a parameterless constructor, their public fields and properties.
    /// </summary>
    public class SaveLoadObjectXML : ISaveLoadObjectService
    {
        /// <summary>
        /// Throws when the file is missing or does not hold a T.
        /// </summary>
        public T LoadObject<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Like LoadObject, but gives default(T) (null for a class) instead of throwing when the
        /// file cannot be read or does not hold a T.
        /// </summary>
        public T TryLoadObject<T>(string path)
        {
            try
            {
                return LoadObject<T>(path);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                || ex is InvalidOperationException || ex is XmlException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The object is serialized in full before the file is written, so a failed serialization
        /// leaves an existing file untouched.
        /// </summary>
        public void SaveObject<T>(string path, T obj)
        {
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
                bytes = stream.ToArray();
            }
            File.WriteAllBytes(path, bytes);
        }
    }
}
