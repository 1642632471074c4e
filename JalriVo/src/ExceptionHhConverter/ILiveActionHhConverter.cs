using System.Text;
using JalriVo.LiveActions;

namespace JalriVo.ExceptionHhConverter
{
	/// <summary>
	/// Writes a recorded live hand as hand-history text; throws InvalidOperationException when
	/// the hand can't be written.
	/// </summary>
	public interface ILiveActionHhConverter
	{
		StringBuilder Convert(LiveHandActions liveHandActions);
	}
}
