using System;
using System.Collections.Generic;
using System.Linq;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The 2.0 colour markers to choose from, kept as XML in Config\colorMarkers.cg.
	/// </summary>
	[Serializable]
	public class ConfigColorMarkers : IOldConvert<ZenreVex.Config.ConfigColorMarkers>
	{
		public List<ColorMarker> ColorMarkers = new List<ColorMarker>();

		public ZenreVex.Config.ConfigColorMarkers Convert()
		{
			var converter = new ColorMarkersConverter();
			return new ZenreVex.Config.ConfigColorMarkers
			{
				ColorMarkers = ColorMarkers.Select(converter.ConvertColorMarker).ToList()
			};
		}
	}
}
