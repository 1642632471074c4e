/*
 * Holds a change in position and size as four offsets that can be scaled, printed, or tested
 * against a threshold.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Common
{
	public partial class DeltaSize
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DeltaSize(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DeltaSize GetMultiplied(double multiplier)
		{
			// Scales all four components alike and returns a new instance, leaving this one
			// unchanged.
			return new DeltaSize(X * multiplier, Y * multiplier, Width * multiplier, Height * multiplier);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return String.Format("{0},{1}; {2},{3}", X, Y, Width, Height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsBiggerThan(double delta)
		{
			// One component reaching delta in magnitude is enough, e.g. (0, -3, 0, 0) with delta 2
			// returns true.
			return Math.Abs(X) >= delta || Math.Abs(Y) >= delta || Math.Abs(Width) >= delta || Math.Abs(Height) >= delta;
		}
	}
}
