namespace ZenreVex.Model
{
	/// <summary>
	/// Result of matching a hand against a filter part: Case when the hand matched, Opp when it
	/// still could have matched (an opportunity).
	/// </summary>
	public struct CaseOpp
	{
		public bool Case;
		public bool Opp;
	}
}
