namespace Common
{
    /// <summary>
    /// Saves an object to a file and loads it back in one storage format (protobuf, XML, JSON).
    /// </summary>
    public interface ISaveLoadObjectService
    {
        T LoadObject<T>(string path);

        void SaveObject<T>(string path, T obj);
    }
}
