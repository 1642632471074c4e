namespace ClientServerCommon
{
	/// <summary>
	/// A request to the licence server that is answered with a TAnswer.
	/// </summary>
	public interface IRequest<TAnswer>
	{
	}
}
