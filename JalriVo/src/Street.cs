/*
 * The betting rounds of a hand, declared in play order.
 */
namespace JalriVo
{
	public enum Street
	{
		Preflop,
		Flop,
		Turn,
		River
	}
}
