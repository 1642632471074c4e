using ZenreVex.Poker;

namespace ZenreVex.Common
{
	/// <summary>
	/// A value whose amounts are given in a currency.
	/// </summary>
	public interface IHasCurrency
	{
		Currencies Currency { get; set; }
	}
}
