/*
 * Marks the end of a hand as a live action that carries no data.
 */
namespace JalriVo
{
	public class HandEndLive : ILiveAction
	{
		public ILiveAction Clone()
		{
			return new HandEndLive();
		}
	}
}
