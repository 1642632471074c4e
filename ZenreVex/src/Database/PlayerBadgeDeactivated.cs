using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
	/// <summary>
	/// Published when a player's statistics stop meeting a badge's expression.
	/// </summary>
	public class PlayerBadgeDeactivated : CompositePresentationEvent<PlayersBadgeEventArgs>
	{
	}
}
