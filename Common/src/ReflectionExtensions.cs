using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// The public instance fields of the type that carry TAttribute, in declaration order.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFieldsWithAttribute<TAttribute>(this Type type) where TAttribute : Attribute
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.HasCustomAttribute<TAttribute>());
        }

        public static bool HasCustomAttribute<TAttribute>(this MemberInfo member) where TAttribute : Attribute
        {
            return member.IsDefined(typeof(TAttribute), true);
        }

        /// <summary>
        /// Copies to target every public instance field of source whose value differs from the
        /// one a new instance of the type holds. Lists count as default when they have as many
        /// items as the new instance's list (a null list counts as empty) and are copied by
        /// reference otherwise; other values are compared with Equals. The type needs a public
        /// parameterless constructor.
        /// </summary>
        public static void CopyNonDefaultValuesTo<T>(this T source, T target) where T : class
        {
            Type type = source.GetType();
            object defaults = Activator.CreateInstance(type);

            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(source);
                object defaultValue = field.GetValue(defaults);

                bool isDefault;
                if (value is IList || defaultValue is IList)
                    isDefault = ((value as IList)?.Count ?? 0) == ((defaultValue as IList)?.Count ?? 0);
                else
                    isDefault = Equals(value, defaultValue);

                if (!isDefault)
                    field.SetValue(target, value);
            }
        }
    }
}
