namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// Hand options of the 2.0 filters. Each is the ZenreVex.Model.HandOptionParameters member of
	/// the same name, some spelt in another case (HeroOnBB for HeroOnBb).
	/// </summary>
	public enum HandOptionParameters
	{
		BBLeft,
		BBRight,
		AnteLeft,
		AnteRight,
		PlayersInHandLeft,
		PlayersInHandRight,
		IsZoom,
		HeroOnBB,
		HeroOnSB,
		FishOnBB,
		FishOnSB,
		FishOnSBOrBB,
		RegsOnBlinds
	}
}
