namespace ClientServerCommon
{
	/// <summary>
	/// The connection to the licence server; its decryptor opens the answers it received.
	/// </summary>
	public interface IEncryptedMessageSender
	{
		StreamDecryptor Decryptor { get; }
	}
}
