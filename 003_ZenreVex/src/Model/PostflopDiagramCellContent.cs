using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing a postflop diagram.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PostflopDiagramCellContent : ProtoObject
	{
	}
}
