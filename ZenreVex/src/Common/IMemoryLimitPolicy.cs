namespace ZenreVex.Common
{
	/// <summary>
	/// Says when the program uses too much memory and what is done then.
	/// </summary>
	public interface IMemoryLimitPolicy
	{
		bool IsLimitReached(float usedMemoryMb);

		void OnLimitReached();
	}
}
