/*
 * Sets up a WPF element so that hovering over it opens a popup window created by the supplied
 * function, through PopupTreeHelper's hover handler. Leaving the root element is reported to
 * PopupTreeHelper. The two constructors do the same wiring for a UIElement and for a
 * FrameworkContentElement.
 */
using System;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public class PopupTreeController
	{
		private readonly Func<Window> getWindowFunc;

		public PopupTreeController(UIElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
		{
			PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
			MouseHovering.SetEnable(el, true);
			MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
			// A delay of 0 leaves the hover delay at MouseHovering's own setting.
			if (mouseHoverDelayMs != 0)
				MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
			el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
		}

		public PopupTreeController(FrameworkContentElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
		{
			PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
			MouseHovering.SetEnable(el, true);
			MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
			if (mouseHoverDelayMs != 0)
				MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
			el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
		}
	}
}
