using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// An interval [Left, Right] of the 2.0 filters; a Right of -1 (or double.MaxValue) means no
	/// upper bound. Its field numbers match ZenreVex.Common.Range.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Range
	{
		/// <summary>
		/// Both bounds are required so that a bound of 0 is written and read back.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public double Left;

		[ProtoMember(2, IsRequired = true)]
		public double Right;

		/// <summary>
		/// Zero with no upper bound.
		/// </summary>
		public Range()
			: this(0, -1)
		{
		}

		public Range(double left, double right)
		{
			Left = left;
			Right = right;
		}
	}
}
