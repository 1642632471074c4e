/*
 * A protobuf-serializable copy of WPF's Thickness, holding four edge widths as tagged fields and
 * building a Thickness from them on demand.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ProtoBuf;

namespace ZenreVex.Common
{
	[Serializable]
	[ProtoContract]
	public partial class SerializableThickness
	{
		[ProtoMember(1)]
		public double Left;

		[ProtoMember(2)]
		public double Top;

		[ProtoMember(3)]
		public double Right;

		[ProtoMember(4)]
		public double Bottom;

		/// <summary>
		/// Leaves all four edges at zero, the state IsDefault reports as true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SerializableThickness()
		{
		}

		/// <summary>
		/// Uniform thickness, e.g. passing 2 sets all four edges to 2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SerializableThickness(double edge)
			: this(edge, edge, edge, edge)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SerializableThickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double MaxEdgeValue()
		{
			// Largest of the four edges, e.g. (1, 4, 2, 3) gives 4.
			return Math.Max(Math.Max(Left, Top), Math.Max(Right, Bottom));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Thickness ToThickness()
		{
			return new Thickness(Left, Top, Right, Bottom);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDefault()
		{
			// True only when every edge is exactly zero; a tiny value such as 0.0001 makes it
			// false.
			return Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Edges print in Left, Top, Right, Bottom order, e.g. "1,2,3,4".
			return String.Format("{0},{1},{2},{3}", Left, Top, Right, Bottom);
		}
	}
}
