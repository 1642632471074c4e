using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Saved popup shown when a HUD stat is clicked or hovered; Popup holds its tabs and stats.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PopupProfile : MultiEntity
	{
		[ProtoMember(1)]
		public Popup Popup = new Popup();
	}
}
