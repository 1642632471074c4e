using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// One element placed on a stat page: a stats table, a nested popup with its own tabs, a
	/// diagram, a hands or notes container.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatPageItem : ProtoObject
	{
		[ProtoMember(1)]
		public ProtoObject Content;

		[ProtoMember(2)]
		public bool IsDisplayOptionsHidden;
	}
}
