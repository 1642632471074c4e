using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Stat page item content showing the player's notes.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NotesContainer : ProtoObject
	{
	}
}
