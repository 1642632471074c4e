using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A named 2.0 font that HUD and popup cells could apply, one protobuf file each in
	/// Config\Fonts. Foreground is a colour string such as "white" or "#656565".
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FontTemplate
	{
		[ProtoMember(1)]
		public int Id;

		[ProtoMember(2)]
		public string Name;

		[ProtoMember(3)]
		public bool IsBase;

		[ProtoMember(4)]
		public string Foreground;

		[ProtoMember(5)]
		public double FontSize;

		[ProtoMember(6)]
		public bool IsBold;

		[ProtoMember(7)]
		public bool IsUnderlined;
	}
}
