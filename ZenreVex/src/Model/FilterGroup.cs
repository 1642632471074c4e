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
		/// <summary>
		/// Short label shown for the group in diagrams, for example "Top Pair".
		/// </summary>
		[ProtoMember(1)]
		public string Abbreviation;

		/// <summary>
		/// A colour string such as "#FF8000".
		/// </summary>
		[ProtoMember(2)]
		public string Color;

		/// <summary>
		/// Id of the filter a hand must hit to fall into the group.
		/// </summary>
		[ProtoMember(3)]
		public int FilterId;

		/// <summary>
		/// Weak hands are counted apart from strong ones in postflop diagrams.
		/// </summary>
		[ProtoMember(4)]
		public bool IsWeak;
	}
}
