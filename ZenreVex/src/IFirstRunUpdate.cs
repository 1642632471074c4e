namespace ZenreVex
{
	/// <summary>
	/// Work a new version does once, on its first run (see UpdateFirstRunner).
	/// </summary>
	public interface IFirstRunUpdate
	{
		void Run();
	}
}
