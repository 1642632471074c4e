namespace JalriVo
{
	/// <summary>
	/// A live action that can check its own data; Verify throws InvalidOperationException when
	/// it is invalid.
	/// </summary>
	public interface IVerifiableLiveAction : ILiveAction
	{
		void Verify();
	}
}
