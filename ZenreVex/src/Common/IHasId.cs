namespace ZenreVex.Common
{
	/// <summary>
	/// An object identified by a unique integer id.
	/// </summary>
	public interface IHasId
	{
		int Id { get; }
	}
}
