namespace ZenreVex.Model
{
	/// <summary>
	/// Operators between the items of a hand strength card. Not stands before the item it negates;
	/// AndNot and OrNot join two items and negate the second. Filters store these values, so
	/// existing ones must not change.
	/// </summary>
	public enum HandStrengthOperators
	{
		And,
		Or,
		Not,
		AndNot,
		OrNot
	}
}
