/*
 * The kinds of action a seat can take on a street.
 */
namespace JalriVo
{
	public enum ActionType
	{
		Fold,
		Check,
		Call,
		Bet,
		Raise
	}
}
