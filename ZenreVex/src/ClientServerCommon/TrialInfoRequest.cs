using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// Asks for the trial of the machine the session was opened from.
	/// </summary>
	[ProtoContract]
	public class TrialInfoRequest : IRequest<TrialInfoAnswer>
	{
	}
}
