/*
 * The currencies a live hand's amounts can be in.
 */
namespace JalriVo
{
	public enum Currency
	{
		USD,
		EUR,
		GBP
	}
}
