using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's badges.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class BadgeCellContent : ProtoObject
	{
	}
}
