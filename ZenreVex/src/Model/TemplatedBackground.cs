using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A cell background that is either set by hand or taken from a background template.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TemplatedBackground : MultiEntity
	{
	}
}
