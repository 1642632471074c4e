namespace ZenreVex.Model.Interfaces
{
	/// <summary>
	/// Cell content that shows no statistics, so the HUD shows it where statistics are prohibited.
	/// </summary>
	public interface IShoudBeShownIfStatisticsProhibited
	{
	}
}
