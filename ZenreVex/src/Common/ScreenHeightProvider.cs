/*
 * Markup extension that supplies the screen height multiplied by Ratio when the XAML is loaded.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using Common;

namespace ZenreVex.Common
{
    public class ScreenHeightProvider : MarkupExtension
    {
        /// <summary>
        /// Defaults to 0, which yields 0; a ratio of 0.5 on a screen 1080 high gives 540.
        /// </summary>
        public double Ratio { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ScreenSizeProvider.GetScreenSize().Height * Ratio;
        }
    }
}
