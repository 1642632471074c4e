using System.Collections.Generic;
using JalriVo.Common;

namespace JalriVo.LiveActions
{
	/// <summary>
	/// A recorded live hand: its start state and the actions that followed, in order.
	/// </summary>
	public class LiveHandActions
	{
		public StartHandLive StartHandLive;
		public List<ILiveAction> Actions = new List<ILiveAction>();

		public void Verify()
		{
			Actions.Verify();
		}
	}
}
