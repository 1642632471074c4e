using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
	/// <summary>
	/// A saved range research report: which players and hands it covers and how they are shown.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class RangeReport : MultiEntity
	{
	}
}
