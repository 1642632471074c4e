using ProtoBuf;

namespace Common
{
    public static class ObjectExtentions
    {
        /// <summary>
        /// Runs the action on the object and returns the object, for use inside an expression.
        /// </summary>
        public static T Do<T>(this T obj, System.Action<T> action)
        {
            action(obj);
            return obj;
        }

        /// <summary>
        /// A number of any integral type, or its text, as an int.
        /// </summary>
        public static int ToInt(this object value)
        {
            return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static T Cast<T>(this object value)
        {
            return (T)value;
        }

        /// <summary>
        /// A deep copy made by serializing the object with protobuf-net and reading it back, so
        /// only its proto members are copied; an empty list is not written, so the copy keeps
        /// whatever its constructor puts there. A subtype listed in a ProtoInclude comes back as
        /// that subtype. Null gives null.
        /// </summary>
        public static T CloneByProto<T>(this T obj) where T : class
        {
            if (obj == null)
                return null;

            return Serializer.DeepClone(obj);
        }
    }
}
