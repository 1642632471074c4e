using System;
using System.Windows;
using System.Windows.Controls;
using ProtoBuf;

namespace ZenreVex.Common
{
	/// <summary>
	/// Font settings of HUD, popup and description text; Foreground is a colour string such as
	/// "white" or "#656565".
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FontOptions
	{
		/// <summary>
		/// The font of a cell whose content sets none.
		/// </summary>
		public static FontOptions Default = new FontOptions("white", 12);

		[ProtoMember(1)]
		public string Foreground;

		[ProtoMember(2)]
		public double FontSize;

		[ProtoMember(3)]
		public bool IsBold;

		[ProtoMember(4)]
		public bool IsUnderlined;

		[ProtoMember(5)]
		public double UnderlineOffset;

		[ProtoMember(6)]
		public double UnderlineOpacity;

		public FontOptions()
		{
		}

		public FontOptions(string foreground, double fontSize)
		{
			Foreground = foreground;
			FontSize = fontSize;
		}

		public FontOptions Clone()
		{
			return (FontOptions)MemberwiseClone();
		}

		private static DependencyProperty valueProperty;

		/// <summary>
		/// Attached to a TextBlock: the font options (a FontOptionsViewModel) it is drawn with.
		/// Registered when first asked for.
		/// </summary>
		public static DependencyProperty ValueProperty => valueProperty ?? (valueProperty =
			DependencyProperty.RegisterAttached("Value", typeof(FontOptionsViewModel), typeof(FontOptions), new PropertyMetadata(null, OnValueChanged)));

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var font = e.NewValue as FontOptionsViewModel;
			if (d is TextBlock textBlock && font != null)
				textBlock.WithFontOptions(font.GetModel());
		}
	}
}
