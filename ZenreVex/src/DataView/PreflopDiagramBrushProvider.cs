/*
 * Builds one cached bitmap brush per allowed preflop diagram size for the grid background, plus
 * one for the foreground labels when that size shows cell abbreviations. All brushes are created
 * once in the static constructor, keyed by size Id, and shared by every caller. The two lookup
 * methods only read these dictionaries.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class PreflopDiagramBrushProvider
    {
        #region Public static fields

        public static Dictionary<int, BitmapCacheBrush> Backgrounds;
        public static Dictionary<int, BitmapCacheBrush> Foregrounds;

        #endregion

        #region Public static methods

        static PreflopDiagramBrushProvider()
        {
            Backgrounds = new Dictionary<int, BitmapCacheBrush>();
            Foregrounds = new Dictionary<int, BitmapCacheBrush>();

            foreach (var size in PreflopDiagramAllowedSizes.Sizes)
            {
                // The background view is fixed to an Edge by Edge square and cached with
                // device-pixel snapping.
                Backgrounds.Add(size.Id, new BitmapCacheBrush
                {
                    Target = new PreflopDiagramBackgroundView(size)
                    {
                        Width = size.Edge,
                        Height = size.Edge,
                        CacheMode = new BitmapCache { SnapsToDevicePixels = true }
                    },
                    BitmapCache = new BitmapCache { SnapsToDevicePixels = true }
                });

                // Sizes without abbreviations get no foreground entry, which GetForegroundBrush
                // reports as null.
                if (size.ShowCellAbbreviations)
                {
                    Foregrounds.Add(size.Id, new BitmapCacheBrush
                    {
                        Target = new PreflopDiagramForegroundView(size)
                        {
                            CacheMode = new BitmapCache { SnapsToDevicePixels = false }
                        },
                        BitmapCache = new BitmapCache { SnapsToDevicePixels = false }
                    });
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for any Id not found in PreflopDiagramAllowedSizes.Sizes.
        /// </summary>
        public static BitmapCacheBrush GetBackgroundBrush(int sizeId)
        {
            return Backgrounds[sizeId];
        }

        public static BitmapCacheBrush GetForegroundBrush(int sizeId)
        {
            if (Foregrounds.ContainsKey(sizeId))
            {
                return Foregrounds[sizeId];
            }

            return null;
        }

        #endregion
    }
}
