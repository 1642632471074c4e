namespace ZenreVex.Model
{
	/// <summary>
	/// Where a popup shows its tabs: along the top, along the bottom or down the left side.
	/// </summary>
	public enum PopupTabsPlacement
	{
		TopLeft,
		BottomLeft,
		LeftTop
	}
}
