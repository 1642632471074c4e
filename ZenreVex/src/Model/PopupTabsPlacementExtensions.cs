/*
 * Reports whether a popup tab placement is vertical, which holds only for LeftTop.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
	public static class PopupTabsPlacementExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsVertical(this PopupTabsPlacement placement)
		{
			return placement == PopupTabsPlacement.LeftTop;
		}
	}
}
