using System;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// A colour the user marks players with, with what it stands for and whether it marks a
	/// regular.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ColorMarker
	{
		[ProtoMember(1)]
		public string Color;

		[ProtoMember(2)]
		public string Description;

		[ProtoMember(3)]
		public bool IsReg;

		/// <summary>
		/// What player markers and range reports keep to refer to the marker; Guid.Empty refers
		/// to none.
		/// </summary>
		[ProtoMember(4)]
		public Guid Id;
	}
}
