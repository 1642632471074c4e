using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// The colour a stat value is shown in when it falls inside Range; Color is a colour string
	/// such as "Red" or "#FF00FF00".
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ColorRange
	{
		[ProtoMember(1)]
		public string Color;

		[ProtoMember(2)]
		public Range Range;
	}
}
