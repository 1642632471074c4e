using ZenreVex.Common;

namespace ClientServerCommon
{
	/// <summary>
	/// Opens what the licence server sends encrypted with the session key agreed on connecting:
	/// AES-CBC over a protobuf-serialized object.
	/// </summary>
	public class StreamDecryptor
	{
		private readonly byte[] key;
		private readonly byte[] iv;

		public StreamDecryptor(byte[] key, byte[] iv)
		{
			this.key = key;
			this.iv = iv;
		}

		/// <summary>
		/// Throws CryptographicException when the data was not encrypted with this session's key.
		/// </summary>
		public T Decrypt<T>(byte[] data)
		{
			return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(data, key, iv));
		}
	}
}
