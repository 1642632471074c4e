using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The session key (AES key and IV), each encrypted with the client's RSA public key (OAEP),
	/// and the id the session's requests carry.
	/// </summary>
	[ProtoContract]
	public class KeyAnswer
	{
		[ProtoMember(1)] public string SessionId;

		[ProtoMember(2)] public byte[] EncryptedKey;

		[ProtoMember(3)] public byte[] EncryptedIV;
	}
}
