using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
	/// <summary>
	/// Published when a player's statistics come to meet a badge's expression.
	/// </summary>
	public class PlayerBadgeActivated : CompositePresentationEvent<PlayersBadgeEventArgs>
	{
	}
}
