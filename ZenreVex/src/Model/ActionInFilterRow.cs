namespace ZenreVex.Model
{
	/// <summary>
	/// One row of a filter's actions on a street, as prepared for matching against a hand.
	/// </summary>
	public class ActionInFilterRow
	{
	}
}
