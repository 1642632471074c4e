using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A font that is either set by hand or taken from a font template.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TemplatedFont : MultiEntity
	{
	}
}
