namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Action conditions of the 2.0 filters. Most are the ZenreVex.Model.ActionParameters member of
	/// the same name; the "On street" and "Heros" ones were renamed since.
	/// </summary>
	public enum ActionParameters
	{
		IsFirstOnStreet,
		IsLastOnStreet,
		IsLastInRoundOnStreet,
		IsFirstHerosActionOnStreet,
		IsLastHerosActionOnStreet,
		IsReg,
		IsFish,
		IsRaisePossible,
		OnlyAllin,
		ExcludeAllin,
		AmountInBBLeft,
		AmountInBBRight,
		AmountToPotLeft,
		AmountToPotRight,
		StacksizeInBBLeft,
		StacksizeInBBRight,
		EffStacksizeInBBLeft,
		EffStacksizeInBBRight
	}
}
