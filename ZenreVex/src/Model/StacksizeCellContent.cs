using System;
using ProtoBuf;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's stack in big blinds as it is now in the hand.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(1, typeof(EffStacksizeCellContent)),
	 ProtoInclude(2, typeof(EffStacksizeVsHeroCellContent))]
	public class StacksizeCellContent : SystemStatCellContent, IShoudBeShownIfStatisticsProhibited
	{
	}
}
