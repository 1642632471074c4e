using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing one badge while the player has earned it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class BadgeCellContent : ProtoObject, IPopupAssignable
	{
		[ProtoMember(1)]
		public Badge Badge;

		public BadgeCellContent()
		{
		}

		public BadgeCellContent(Badge badge)
		{
			Badge = badge;
		}

		[ProtoMember(2)]
		public bool IsPopupAssigned;

		[ProtoMember(3)]
		public int AssignedPopupId;

		bool IPopupAssignable.IsPopupAssigned => IsPopupAssigned;

		int IPopupAssignable.AssignedPopupId => AssignedPopupId;
	}
}
