/*
 * A mutable pair of whole-number width and height, both starting at zero.
 */
namespace ZenreVex.Common
{
	public class IntSize
	{
		public int Width;
		public int Height;
	}
}
