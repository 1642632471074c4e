using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A named group of filters, shown together in the editor.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FilterGroup : MultiEntity
	{
	}
}
