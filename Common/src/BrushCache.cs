/*
 * Caches frozen WPF brushes parsed from strings such as colour names, so each distinct string is
 * converted only once per cache instance. Two shared instances keep separate caches, and either
 * one returns the same brush object for repeated lookups of the same string.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Common
{
    public class BrushCache
    {
        private readonly Dictionary<string, Brush> _brushDictionary = new Dictionary<string, Brush>();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Brush GetBrush(string brushString)
        {
            // Null or empty input returns null without touching the cache.
            if (string.IsNullOrEmpty(brushString))
            {
                return null;
            }

            Brush brush;
            if (_brushDictionary.TryGetValue(brushString, out brush))
            {
                return brush;
            }

            brush = (Brush)new BrushConverter().ConvertFromString(brushString);

            // A null conversion result is not stored, so that string is converted again on the
            // next call.
            if (brush == null)
            {
                return brush;
            }

            _brushDictionary.Add(brushString, brush);
            // Freezing makes the cached brush read-only, so every caller can share the one
            // instance.
            brush.Freeze();

            return brush;
        }

        public static BrushCache Default;
        public static BrushCache FilterGroupsBrushes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static BrushCache()
        {
            Default = new BrushCache();
            FilterGroupsBrushes = new BrushCache();
        }
    }

}
