using Gurock.SmartInspect;
using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's answer about the user's PokerMaster trial and subscription, encrypted
	/// for this session.
	/// </summary>
	[ProtoContract]
	public class PokerMasterLicenseAnswer
	{
		/// <summary>
		/// Null when the user has had no PokerMaster trial.
		/// </summary>
		[ProtoMember(1)] public byte[] EncryptedTrialInfo;

		/// <summary>
		/// Null when the user has no PokerMaster subscription.
		/// </summary>
		[ProtoMember(2)] public byte[] EncryptedSubscriptionInfo;

		public PokerMasterTrialInfo TrialInfo(StreamDecryptor decryptor)
		{
			return EncryptedTrialInfo == null ? null : decryptor.Decrypt<PokerMasterTrialInfo>(EncryptedTrialInfo);
		}

		public PokerMasterSubscriptionInfo PokerMasterSubscriptionInfo(StreamDecryptor decryptor)
		{
			return EncryptedSubscriptionInfo == null ? null : decryptor.Decrypt<PokerMasterSubscriptionInfo>(EncryptedSubscriptionInfo);
		}

		/// <summary>
		/// Logs the trial and the subscription as answered, "none" for each the answer lacks.
		/// </summary>
		public void Log(Session session, StreamDecryptor decryptor)
		{
			session.LogObject("PokerMaster trial", (object)TrialInfo(decryptor) ?? "none");
			session.LogObject("PokerMaster subscription", (object)PokerMasterSubscriptionInfo(decryptor) ?? "none");
		}
	}
}
