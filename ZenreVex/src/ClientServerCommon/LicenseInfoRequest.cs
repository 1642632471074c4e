using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// Asks for the subscription of the serial key the session was opened with.
	/// </summary>
	[ProtoContract]
	public class LicenseInfoRequest : IRequest<LicenseInfoAnswer>
	{
	}
}
