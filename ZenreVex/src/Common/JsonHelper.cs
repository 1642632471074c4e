using Newtonsoft.Json;

namespace ZenreVex.Common
{
    /// <summary>
    /// JSON text of objects for the logs: indented, and a member that leads back to an object
    /// already being written is left out instead of failing.
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }
    }
}
