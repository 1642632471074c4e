/*
 * Copies a WPF Thickness's four sides, in Left, Top, Right, Bottom order, into a
 * SerializableThickness.
 */
using System.Windows;

namespace ZenreVex.Common
{
	public static class SerializableThicknessExtensions
	{
		public static SerializableThickness ToSerializableThickness(this Thickness thickness)
		{
			return new SerializableThickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}
	}
}
