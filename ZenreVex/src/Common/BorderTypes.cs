namespace ZenreVex.Common
{
	/// <summary>
	/// Which edges of a stats table cell get a border. Stored by value, so the numbers must not
	/// change; Outer is zero because a new BorderOptions counts as default with it.
	/// </summary>
	public enum BorderTypes
	{
		Outer = 0,
		/// <summary>
		/// The same value as Outer: only the edges that face no neighbouring cell are drawn.
		/// </summary>
		Edges = Outer,
		All = 1,
		Inner = 2,
		LeftOnly = 3,
		TopOnly = 4,
		RightOnly = 5,
		BottomOnly = 6,
		NoBoder = 7
	}
}
