using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// Asks for the PokerMaster trial and subscription of the session's user.
	/// </summary>
	[ProtoContract]
	public class PokerMasterLicenseRequest : IRequest<PokerMasterLicenseAnswer>
	{
	}
}
