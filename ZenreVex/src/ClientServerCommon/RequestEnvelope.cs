using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// One message to the licence server. A KeyRequest goes as it is, without a session; any other
	/// request is encrypted with the session key of SessionId.
	/// </summary>
	[ProtoContract]
	public class RequestEnvelope
	{
		[ProtoMember(1)] public string SessionId;

		/// <summary>
		/// The request's class name, as VersionInfoRequest.
		/// </summary>
		[ProtoMember(2)] public string RequestType;

		[ProtoMember(3)] public byte[] Body;
	}
}
