using Common;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// Provides extensions for <see cref="TextBlock"/> class.
    /// </summary>
    public static class TextBlockExtensions
    {
		/// <summary>
		/// Sets font options for this <see cref="TextBlock"/> instance.
		/// </summary>
		/// <param name="tb">The text block.</param>
		/// <param name="font">The font options.</param>
		/// <param name="brushCache">The brush cache.</param>
		/// <returns>The <see cref="TextBlock"/> instance.</returns>
		public static TextBlock WithFontOptions(this TextBlock tb, FontOptions font, BrushCache? brushCache = null)
		{
			// Without a cache argument the shared default cache supplies the brush, so callers
			// that pass none all share brushes for the same colour string.
			tb.Foreground =
				brushCache == null
				? BrushCache.Default.GetBrush(font.Foreground)
				: brushCache.GetBrush(font.Foreground);
			tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

			// Clearing to null in the else branch matters because these helpers may be applied
			// again to a reused element whose old underline would otherwise stay.
			if (font.IsUnderlined)
			{
				// A zero offset keeps the stock underline; only a non-zero offset needs a custom
				// decoration so the pen can be moved away from the baseline.
				if (font.UnderlineOffset.IsAlmostZero())
				{
					tb.TextDecorations = TextDecorations.Underline;
				}
				else
				{
					tb.TextDecorations = new TextDecorationCollection
					{
						new TextDecoration
						{
						    // Zero opacity means "same as text" here, so the pen reuses the
						    // foreground brush instead of producing an invisible line.
						    Pen = new Pen(
								font.UnderlineOpacity.IsAlmostZero()
								? tb.Foreground
								: tb.Foreground.ToString().ToBrush(font.UnderlineOpacity),
								1),
							PenOffset = font.UnderlineOffset
						}
					};
				}
			}
			else
			{
				tb.TextDecorations = null;
			}

			// The font size is set after the decorations; the order has no effect on the result.
			tb.FontSize = font.FontSize;

			return tb;
		}

        /// <summary>
        /// Sets font options for this <see cref="Run"/> instance.
        /// </summary>
        /// <param name="run">The text block.</param>
        /// <param name="font">The font options.</param>
        /// <param name="brushCache">The brush cache.</param>
        /// <returns>The <see cref="Run"/> instance.</returns>
        public static Run WithFontOptions(this Run run, FontOptions font, BrushCache? brushCache = null)
        {
			run.FontSize = font.FontSize;
			// Same brush lookup as the text block overload, with the default cache used when none
			// is given.
			run.Foreground =
				brushCache == null
				? BrushCache.Default.GetBrush(font.Foreground)
				: brushCache.GetBrush(font.Foreground);
			run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

			if (font.IsUnderlined)
			{
				if (font.UnderlineOffset.IsAlmostZero())
				{
					run.TextDecorations = TextDecorations.Underline;
				}
				else
				{
					run.TextDecorations = new TextDecorationCollection
					{
						new TextDecoration
						{
						    // The pen brush is rebuilt from the foreground's string form so
						    // opacity can be applied without changing the run's own foreground.
						    Pen = new Pen(
								font.UnderlineOpacity.IsAlmostZero()
								? run.Foreground
								: run.Foreground.ToString().ToBrush(font.UnderlineOpacity),
								1),
							PenOffset = font.UnderlineOffset
						}
					};
				}
			}
			else
			{
				run.TextDecorations = null;
			}

			return run;
        }

		/// <summary>
		/// Sets font options for this <see cref="TextBlock"/> instance.
		/// </summary>
		/// <param name="tb">The text block.</param>
		/// <param name="font">The font options.</param>
		/// <returns>The <see cref="TextBlock"/> instance.</returns>
		public static TextBlock WithFontOptions(this TextBlock tb, FontOptionsViewModel font)
		{
			// This overload takes view-model options and has no underline offset or opacity, so
			// only the plain underline is possible.
			tb.Foreground = font.Foreground.ToBrush();
			tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

			if (font.IsUnderlined)
			{
				tb.TextDecorations = TextDecorations.Underline;
			}
			else
			{
				tb.TextDecorations = null;
			}

			tb.FontSize = font.FontSize;

			return tb;
		}

        /// <summary>
        /// Sets font options for this <see cref="Run"/> instance.
        /// </summary>
        /// <param name="run">The text block.</param>
        /// <param name="font">The font options.</param>
        /// <returns>The <see cref="Run"/> instance.</returns>
        public static Run WithFontOptions(this Run run, FontOptions font)
        {
			run.FontSize = font.FontSize;
			// This overload has no cache and builds a fresh brush from the colour string on each
			// call.
			run.Foreground = font.Foreground.ToBrush();
			run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

			if (font.IsUnderlined)
			{
				if (font.UnderlineOffset.IsAlmostZero())
				{
					run.TextDecorations = TextDecorations.Underline;
				}
				else
				{
					run.TextDecorations = new TextDecorationCollection
					{
						new TextDecoration
						{
						    Pen = new Pen(
								font.UnderlineOpacity.IsAlmostZero()
								? run.Foreground
								: run.Foreground.ToString().ToBrush(font.UnderlineOpacity),
								1),
							PenOffset = font.UnderlineOffset
						}
					};
				}
			}
			else
			{
				run.TextDecorations = null;
			}

			return run;
        }

		/// <summary>
		/// Sets foreground opacity to the <see cref="Run"/> instance (and convert a foreground to the brush for this purpose).
		/// </summary>
		/// <param name="run">The text block.</param>
		/// <param name="opacity">The opacity.</param>
		/// <returns>The <see cref="Run"/> instance.</returns>
		public static Run WithForegroundOpacity(this Run run, double opacity)
		{
			// An opacity of about 1 leaves the existing brush untouched, avoiding a new brush for
			// the common case.
			if (!opacity.IsAlmostEqual(1)) //change only when necessary
			{
				// A run with no foreground of its own stays null rather than getting a brush.
				run.Foreground = run.Foreground?.ToString().ToBrush(opacity);
			}
			return run;
		}

		/// <summary>
		/// Sets the foreground brush for this <see cref="TextBlock"/> instance.
		/// </summary>
		/// <param name="tb">The text block.</param>
		/// <param name="foreground">The foreground brush (string).</param>
		/// <returns>The <see cref="TextBlock"/> instance.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="foreground"/> is <see langword="null"/>.</exception>
		public static TextBlock WithForeground(this TextBlock tb, string foreground)
		{
			// The string is checked up front so a null colour fails with a named argument instead
			// of deeper in the conversion.
			if (foreground == null)
			{
				throw new ArgumentNullException(nameof(foreground));
			}

			tb.Foreground = foreground.ToBrush();
			return tb;
		}

		/// <summary>
		/// Creates a <see cref="TextBlock"/> instance from a <see langword="string"/> value and applies the specified <see cref="FontOptions"/> to its properties.
		/// </summary>
		/// <param name="str">The string value.</param>
		/// <param name="fontOptions">The font options.</param>
		/// <param name="brushCache">The brush cache.</param>
		/// <returns>The created <see cref="TextBlock"/> instance.</returns>
		public static TextBlock ToTextBlock(this string str, FontOptions fontOptions, BrushCache? brushCache = null)
			=> (new TextBlock { Text = str }).WithFontOptions(fontOptions, brushCache);

		/// <summary>
		/// Applies inlines for this <see cref="TextBlock"/> instance.
		/// </summary>
		/// <param name="textBlock">The text block.</param>
		/// <param name="inlines">The inlines.</param>
		/// <returns>The <see cref="TextBlock"/> instance.</returns>
		public static TextBlock WithInlines(this TextBlock textBlock, params Inline[] inlines)
		{
			// Inlines are appended after any existing ones, in array order; an empty array leaves
			// the text block unchanged.
			inlines.ForEach(x => textBlock.Inlines.Add(x));
			return textBlock;
		}

		/// <summary>
		/// Creates a <see cref="Run"/> instance from a <see langword="string"/> value and applies the specified <see cref="FontOptions"/> to its properties.
		/// </summary>
		/// <param name="str">The string value.</param>
		/// <param name="fontOptions">The font options.</param>
		/// <param name="brushCache">The brush cache.</param>
		/// <returns>The created <see cref="Run"/> instance.</returns>
		public static Run ToRun(this string str, FontOptions fontOptions, BrushCache? brushCache = null)
			=> (new Run { Text = str }).WithFontOptions(fontOptions, brushCache);

		/// <summary>
		/// Creates a <see cref="Run"/> instance from a <see langword="string"/> value and applies the specified <see cref="FontOptions"/> to its properties,
		/// and immediately adds it to the inlines of the specified <see cref="TextBlock"/> instance.
		/// </summary>
		/// <param name="tb">The text block.</param>
		/// <param name="text">The string value.</param>
		/// <param name="font">The font options.</param>
		/// <returns>The created <see cref="Run"/> instance.</returns>
		public static Run AddRun(this TextBlock tb, string text, FontOptions font)
		{
			// The run is built with the cache-less overload, so the default cache is not used
			// here.
			var run = new Run { Text = text }.WithFontOptions(font);
			tb.Inlines.Add(run);
			return run;
		}
	}
}
