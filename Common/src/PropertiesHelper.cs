using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Common
{
    /// <summary>
    /// Reads a string of a generated resource class (such as ZenreVex.Properties.Common) by its
    /// name, in the class' culture; the name itself when the class has no such string.
    /// </summary>
    public static class PropertiesHelper<T>
    {
        private const BindingFlags StaticMembers = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static string GetValue(string name)
        {
            var resourceManager = (ResourceManager)typeof(T).GetProperty("ResourceManager", StaticMembers).GetValue(null);
            var culture = (CultureInfo)typeof(T).GetProperty("Culture", StaticMembers)?.GetValue(null);
            return resourceManager.GetString(name, culture) ?? name;
        }
    }
}
