using Common;

using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Font helpers for text boxes, mirroring the text block helpers but with the plain underline
    /// only.
    /// </summary>
    public static class TextBoxExtensions
    {
		/// <summary>
		/// Sets font options for this <see cref="TextBox"/> instance.
		/// </summary>
		/// <param name="tb">The text box.</param>
		/// <param name="font">The font options.</param>
		public static void SetFontOptions(this TextBox tb, FontOptions font)
		{
			tb.FontSize = font.FontSize;
			tb.Foreground = font.Foreground.ToBrush();
			// The caret takes the same brush as the text so it stays visible on whatever
			// background suits that colour.
			tb.CaretBrush = tb.Foreground;
			tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

			if (font.IsUnderlined)
			{
				tb.TextDecorations = TextDecorations.Underline;
			}
			else
			{
				tb.TextDecorations = null;
			}
		}

		/// <summary>
		/// Sets font options for this <see cref="TextBox"/> instance.
		/// </summary>
		/// <param name="tb">The text box.</param>
		/// <param name="font">The font options.</param>
		public static void SetFontOptions(this TextBox tb, FontOptionsViewModel font)
		{
			tb.Foreground = font.Foreground.ToBrush();
			// Same caret rule for the view-model overload; here the font size is set last.
			tb.CaretBrush = tb.Foreground;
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
		}
    }
}
