using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Plain text in a stats table cell, such as a row or column title.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TextCellContent : ProtoObject
	{
		[ProtoMember(1)]
		public string Text;
	}
}
