namespace ZenreVex.Common
{
	/// <summary>
	/// Options that can tell whether they still hold their default, unchanged values.
	/// </summary>
	public interface IHasIsDefault
	{
		bool IsDefault();
	}
}
