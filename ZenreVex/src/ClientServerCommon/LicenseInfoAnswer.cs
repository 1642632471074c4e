using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's answer about the user's subscription, encrypted for this session.
	/// </summary>
	[ProtoContract]
	public class LicenseInfoAnswer
	{
		/// <summary>
		/// Null when the user has no subscription.
		/// </summary>
		[ProtoMember(1)] public byte[] EncryptedSubscriptionInfo;

		/// <summary>
		/// Null when the user has no subscription.
		/// </summary>
		public SubscriptionInfo SubscriptionInfo(StreamDecryptor decryptor)
		{
			return EncryptedSubscriptionInfo == null ? null : decryptor.Decrypt<SubscriptionInfo>(EncryptedSubscriptionInfo);
		}
	}
}
