using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The hands a 2.0 filter keeps: the starting hands, as the 169 cells of the preflop grid, and
	/// the hand strength expression, SystemStr, written over the ids of its cells, for example
	/// "(1&amp;2)|!3".
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthFilter
	{
		/// <summary>
		/// OverwriteList makes a loaded range replace the initial full one instead of being
		/// appended to it.
		/// </summary>
		[ProtoMember(1, OverwriteList = true)]
		public bool[] PreflopRange = Enumerable.Repeat(true, 169).ToArray();

		/// <summary>
		/// Empty when the filter places no condition on the hand's strength.
		/// </summary>
		[ProtoMember(2)]
		public string SystemStr;

		[ProtoMember(3)]
		public Dictionary<int, HandStrengthFilterCell> DicId_HandStrengthCell = new Dictionary<int, HandStrengthFilterCell>();
	}
}
