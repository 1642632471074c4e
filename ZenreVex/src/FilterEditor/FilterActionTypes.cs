namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// The actions a filter row can hold: an action type made by the player or by a villain.
	/// </summary>
	public enum FilterActionTypes
	{
		PlayerBets,
		PlayerCalls,
		PlayerRaises,
		PlayerFolds,
		PlayerChecks,
		VillainBets,
		VillainCalls,
		VillainChecks,
		VillainFolds,
		VillainRaises
	}
}
