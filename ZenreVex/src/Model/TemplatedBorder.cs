using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A cell border that is either set by hand or taken from a border template.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TemplatedBorder : MultiEntity
	{
	}
}
