using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// A sequence of actions a filter looks for on one street, in the order they must happen.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ActionRow
	{
		[ProtoMember(1)]
		public List<ActionInFilter> Actions;

		public ActionRow()
		{
			Actions = new List<ActionInFilter>();
		}
	}
}
