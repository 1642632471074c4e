namespace JalriVo
{
	/// <summary>
	/// One recorded event of a live hand.
	/// </summary>
	public interface ILiveAction
	{
		ILiveAction Clone();
	}
}
