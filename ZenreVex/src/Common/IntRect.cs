/*
 * An integer rectangle held as an origin and a size, with the far edges computed from them.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
	/// <summary>
	/// As a struct it is copied on assignment and when read from a property, so setting X on such a
	/// copy leaves the source unchanged; default(IntRect) is all zeros.
	/// </summary>
	public struct IntRect
	{
		int x;
		int y;
		int width;
		int height;

		public int X
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.x; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.x = value; }
		}

		public int Y
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.y; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.y = value; }
		}

		public int Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.width; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.width = value; }
		}

		public int Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.height; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.height = value; }
		}

		/// <summary>
		/// Right and Bottom are recomputed from the current fields on every read, e.g. x = 10 and
		/// width = 5 give Right 15; a negative width puts Right left of X.
		/// </summary>
		public int Right { [MethodImpl(MethodImplOptions.NoInlining)] get { return x + width; } }
		public int Bottom { [MethodImpl(MethodImplOptions.NoInlining)] get { return y + height; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntRect(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
