using System;
using ProtoBuf;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the player's nickname.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NicknameCellContent : SystemStatCellContent, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
	{
		/// <summary>
		/// The most characters shown; 0 shows the whole nickname.
		/// </summary>
		[ProtoMember(1)]
		public int MaxLength;
	}
}
