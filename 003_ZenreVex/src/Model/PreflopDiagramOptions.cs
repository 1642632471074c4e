using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Settings of a preflop range diagram placed on a stat page.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PreflopDiagramOptions : ProtoObject
	{
	}
}
