using System;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's effective stack in big blinds against the players still
	/// in the hand.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class EffStacksizeCellContent : StacksizeCellContent
	{
	}
}
