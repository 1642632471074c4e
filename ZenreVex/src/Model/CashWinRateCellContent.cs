using System;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's cash game win rate in big blinds per 100 hands.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class CashWinRateCellContent : SystemStatCellContent
	{
	}
}
