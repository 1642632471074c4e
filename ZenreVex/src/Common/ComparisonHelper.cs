/*
 * Deep-compares two objects of the same type through reflection, skipping static properties and
 * fields, and returns whether they match.
 */
using Common;

using KellermanSoftware.CompareNetObjects;


namespace ZenreVex.Common
{
    public static class ComparisonHelper
    {
        public static bool EqualsByReflection<T>(this T obj1, T obj2) => new CompareLogic(new ComparisonConfig { CompareStaticProperties = false, CompareStaticFields = false }).Compare(obj1, obj2).AreEqual;

    }
}
