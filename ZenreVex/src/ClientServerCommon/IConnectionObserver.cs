namespace ClientServerCommon
{
	/// <summary>
	/// Told by the connection to the licence server when it is lost and when it is back.
	/// </summary>
	public interface IConnectionObserver
	{
		void OnConnectionLost();

		void OnReconnected();
	}
}
