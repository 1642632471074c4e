using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's answer to one RequestEnvelope: a KeyAnswer as it is, any other answer
	/// encrypted with the session key.
	/// </summary>
	[ProtoContract]
	public class AnswerEnvelope
	{
		[ProtoMember(1)] public AnswerStatus Status;

		[ProtoMember(2)] public byte[] Body;
	}
}
