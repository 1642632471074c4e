using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 popup, one protobuf file each in Config\PopupProfiles.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PopupProfile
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
		public Popup Popup = new Popup();
	}
}
