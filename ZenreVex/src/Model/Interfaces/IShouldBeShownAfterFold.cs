namespace ZenreVex.Model.Interfaces
{
	/// <summary>
	/// Cell content the HUD keeps showing after the player folded.
	/// </summary>
	public interface IShouldBeShownAfterFold
	{
	}
}
