namespace ZenreVex.Common
{
    /// <summary>
    /// The editor's own clipboard: holds the one object last copied; GetData gives it when it is
    /// of the type asked for.
    /// </summary>
    public static class Buffer
    {
        private static object data;

        public static void SetData<T>(T value)
        {
            data = value;
        }

        /// <summary>
        /// Null (default) when the buffer is empty or holds something of another type.
        /// </summary>
        public static T GetData<T>()
        {
            return data is T value ? value : default(T);
        }

        public static bool HasData<T>()
        {
            return data is T;
        }
    }
}
