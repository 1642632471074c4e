using System;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The 2.0 postflop diagram groups of each street as filter group ids, kept as XML in
	/// Config\postflopGroups.cg.
	/// </summary>
	[Serializable]
	public class ConfigPostflopDiagramGroups : IOldConvert<ZenreVex.Config.ConfigPostflopDiagram>
	{
		public List<int> FlopGroups = new List<int>();
		public List<int> TurnGroups = new List<int>();
		public List<int> RiverGroups = new List<int>();

		/// <summary>
		/// 2.0 kept only the groups, so every other diagram setting gets its default.
		/// </summary>
		public ZenreVex.Config.ConfigPostflopDiagram Convert()
		{
			return new ZenreVex.Config.ConfigPostflopDiagram
			{
				FlopGroups = new List<int>(FlopGroups),
				TurnGroups = new List<int>(TurnGroups),
				RiverGroups = new List<int>(RiverGroups)
			};
		}
	}
}
