using System;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The 2.0 board-texture groups of each street as filter group ids, kept as XML in
	/// Config\boardGroups.cg.
	/// </summary>
	[Serializable]
	public class ConfigBoardGroups : IOldConvert<ZenreVex.Config.ConfigBoardGroups>
	{
		public List<int> FlopGroups = new List<int>();
		public List<int> TurnGroups = new List<int>();
		public List<int> RiverGroups = new List<int>();

		public ZenreVex.Config.ConfigBoardGroups Convert()
		{
			return new ZenreVex.Config.ConfigBoardGroups
			{
				FlopGroups = new List<int>(FlopGroups),
				TurnGroups = new List<int>(TurnGroups),
				RiverGroups = new List<int>(RiverGroups)
			};
		}
	}
}
