using System;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's effective stack in big blinds against the hero's.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class EffStacksizeVsHeroCellContent : StacksizeCellContent
	{
	}
}
