using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Saved HUD layout shown over a poker table for each player; Popup holds its tabs and stats.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HudProfile : MultiEntity
	{
		[ProtoMember(1)]
		public Popup Popup = new Popup();
	}
}
