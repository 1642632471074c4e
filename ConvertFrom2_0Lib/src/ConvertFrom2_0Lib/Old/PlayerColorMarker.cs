using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The colour marker set on a player in 2.0, one XML file each in ColorMarkers.
	/// </summary>
	[Serializable]
	public class PlayerColorMarker
	{
		public Player Player;
		public ColorMarker ColorMarker;
	}
}
