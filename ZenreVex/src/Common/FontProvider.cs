/*
 * Holds process-wide WPF font objects so drawing code can share them instead of creating fonts for
 * each use. The Arial family is built lazily on first access, while the four typefaces are created
 * once in the static constructor and are only read afterwards.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class FontProvider
    {
        private static FontFamily _arial;
        private static Typeface _arialTypeface;
        private static Typeface _arialTypefaceBold;
        private static Typeface _tahomaTypefaceBold;
        public static Typeface _roboto;

        public static FontFamily Arial
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Built on first read and then cached; the typefaces below each create their own
                // FontFamily objects and don't share this one.
                if (_arial == null)
                {
                    _arial = new FontFamily("Arial");
                }
                return _arial;
            }
        }

        public static Typeface ArialTypeface
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _arialTypeface; }
        }

        public static Typeface ArialTypefaceBold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _arialTypefaceBold;
            }
        }

        public static Typeface TahomaTypefaceBold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tahomaTypefaceBold; }
        }

        public static Typeface Roboto
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _roboto; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FontProvider()
        {
            // All four typefaces use normal style and normal stretch and differ only in family
            // name and weight; Arial is built twice, once at normal weight and once bold.
            _arialTypeface = new Typeface(new FontFamily("Arial"),
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

            _arialTypefaceBold = new Typeface(new FontFamily("Arial"),
                FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

            _tahomaTypefaceBold = new Typeface(new FontFamily("Tahoma"),
                FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

            _roboto = new Typeface(new FontFamily("Roboto"),
                FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }
    }
}
