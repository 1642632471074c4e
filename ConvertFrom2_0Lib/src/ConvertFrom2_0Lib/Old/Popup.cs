using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The tabs of a 2.0 HUD or popup.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Popup
	{
		[ProtoMember(1)]
		public List<PopupTab> Tabs = new List<PopupTab>();
	}
}
