namespace ZenreVex.Model
{
	/// <summary>
	/// Blind defence stats against a button steal that other statistics depend on.
	/// </summary>
	public enum RequiredStats
	{
		FoldToStealBBvsBTN,
		FoldToStealSBvsBTN,
		CallToStealBBvsBTN,
		CallToStealSBvsBTN,
		RaiseToStealBBvsBTN,
		RaiseToStealSBvsBTN
	}
}
