using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's answer about the user's trial, encrypted for this session.
	/// </summary>
	[ProtoContract]
	public class TrialInfoAnswer
	{
		/// <summary>
		/// Null when the user has had no trial.
		/// </summary>
		[ProtoMember(1)] public byte[] EncryptedTrialInfo;

		/// <summary>
		/// Null when the user has had no trial.
		/// </summary>
		public TrialInfo TrialInfo(StreamDecryptor decryptor)
		{
			return EncryptedTrialInfo == null ? null : decryptor.Decrypt<TrialInfo>(EncryptedTrialInfo);
		}
	}
}
