/*
 * Declares Prism composite presentation events: four carry an argument object holding the moved
 * HUD element and its positional offset, and DynamicNewHandReceived carries a DynamicHandData for
 * a newly received hand.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
	public class StatPageItemMovedInHud : CompositePresentationEvent<StatPageItemMovedInHudEventArgs> { }
	public class HudMenuMoved : CompositePresentationEvent<HudMenuMovedEventArgs> { }


	public class ShowdownSeatViewMoved : CompositePresentationEvent<ShowdownSeatViewMovedEventArgs> { }
	public class ShowdownBoardViewMoved : CompositePresentationEvent<ShowdownBoardViewMovedEventArgs> { }

	public class DynamicNewHandReceived : CompositePresentationEvent<DynamicHandData> { }
}
