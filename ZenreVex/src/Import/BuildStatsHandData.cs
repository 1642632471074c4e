using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.Import
{
	/// <summary>
	/// One hand checked against the filters, player by player.
	/// </summary>
	public class BuildStatsHandData
	{
		public List<PlayerCheckData> PlayerDatas = new List<PlayerCheckData>();
	}
}
