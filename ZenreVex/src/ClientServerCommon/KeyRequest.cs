using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// Opens a session: the server answers with a session key encrypted for PublicKey. The user is
	/// known by the serial key (null without one) and the machine's fingerprint.
	/// </summary>
	[ProtoContract]
	public class KeyRequest
	{
		/// <summary>
		/// The client's RSA public key, as RSA XML.
		/// </summary>
		[ProtoMember(1)] public string PublicKey;

		[ProtoMember(2)] public string SerialKey;

		[ProtoMember(3)] public string FingerPrint;
	}
}
