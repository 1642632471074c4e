using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 filter group, one protobuf file each in Config\FilterGroups.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FilterGroup
	{
		[ProtoMember(1)]
		public int Id;

		[ProtoMember(2)]
		public string Name;

		[ProtoMember(3)]
		public bool IsBase;

		[ProtoMember(4)]
		public string Description;

		[ProtoMember(5)]
		public string Abbreviation;

		[ProtoMember(6)]
		public string Color;

		[ProtoMember(7)]
		public int FilterId;

		[ProtoMember(8)]
		public bool IsWeak;
	}
}
