namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// An old 2.0 object that turns itself into its new counterpart.
	/// </summary>
	public interface IOldConvert<T>
	{
		T Convert();
	}
}
