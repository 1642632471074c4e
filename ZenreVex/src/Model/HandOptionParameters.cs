namespace ZenreVex.Model
{
	/// <summary>
	/// Conditions on the whole hand a filter can carry, kept with a number each in its hand
	/// options: flags hold 1 for true and 0 for false, each ...Left / ...Right pair holds the bounds
	/// of one range, and PlayersPosition holds a Positions mask. Filters store these values, so
	/// existing ones must not change.
	/// </summary>
	public enum HandOptionParameters
	{
		BBLeft,
		BBRight,
		AnteLeft,
		AnteRight,
		ChipsumLeft,
		ChipsumRight,
		PlayersInHandLeft,
		PlayersInHandRight,
		IsZoom,
		HeroOnBb,
		HeroOnSB,
		HeroOnSBOrBB,
		HeroOnStraddle,
		FishOnBB,
		FishOnSB,
		FishOnSBorBB,
		RegsOnBlinds,
		IsFishOnStraddle,
		IsRegOnStraddle,
		HasStraddle,
		HasNoStraddle,
		SomebodyPostedBlindsOutOfQueue,
		PlayersPosition,
		BBHiddenRight,
		BuyInHiddenRight,
		/// <summary>
		/// Limits the pack-locking tool adds to the filters of a locked pack.
		/// </summary>
		MaxBb,
		MaxBuyIn
	}
}
