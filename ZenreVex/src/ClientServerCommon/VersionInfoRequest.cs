using ProtoBuf;

namespace ClientServerCommon
{
	[ProtoContract]
	public class VersionInfoRequest : IRequest<VersionInfo>
	{
		/// <summary>
		/// The version of the running program, as in 1.2.3.4.
		/// </summary>
		[ProtoMember(1)] public string CurrentClientVersion;
	}
}
