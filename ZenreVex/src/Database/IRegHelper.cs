using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// Tells regular players (regs) from the rest (fish) for a room and game type.
	/// </summary>
	public interface IRegHelper
	{
		bool IsReg(string nickname, Rooms room, GameTypeOption gameTypeOption);
	}
}
