using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the icon that opens the player's notes.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NotesIconCellContent : ProtoObject, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
	{
	}
}
