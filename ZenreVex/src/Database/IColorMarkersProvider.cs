using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// The colour markers the user has set on players.
	/// </summary>
	public interface IColorMarkersProvider
	{
		/// <summary>
		/// Null when the user has set no marker on the player.
		/// </summary>
		ColorMarker GetMarkerSetByUser(NicknameRoom player);
	}
}
