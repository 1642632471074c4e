/*
 * Gives the symbol of each of the three currencies; any other value, such as a cast integer,
 * throws ArgumentOutOfRangeException.
 */
using System;

namespace JalriVo.Common
{
	public static class CurrencyExtensions
	{
		public static string ToSymbol(this Currency currency)
		{
			switch (currency)
			{
				case Currency.USD:
					return "$";
				case Currency.EUR:
					return "€";
				case Currency.GBP:
					return "£";
				default:
					throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
			}
		}
	}
}
