/*
 * Event payloads for dragging a showdown HUD seat view or board view, each carrying the moved view
 * and its positional offset.
 */
using System.Windows;
using ZenreVex.Hud;
using ZenreVex.Hud.Controls;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    public class ShowdownSeatViewMovedEventArgs
    {
        public ShowdownHudSeatViewLogical ViewLogical;
        public Point Delta;
    }
	public class ShowdownBoardViewMovedEventArgs
	{
		public ShowdownHudBoardViewLogical ViewLogical;
		public Point Delta;
	}
}
