using System;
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
	}
}
