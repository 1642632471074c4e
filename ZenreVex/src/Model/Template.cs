using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A named, saved set of options of type T (cell background, font, border) that cells can
	/// apply.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Template<T> : MultiEntity
	{
		[ProtoMember(1)]
		public T Value;
	}
}
