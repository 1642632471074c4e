using ClientServerCommon;
using Common;
using ZenreVex.Common.Providers;
using ZenreVex.Config;
using ZenreVex.Telemetry;

namespace ZenreVex
{
	public class LicenseModule
	{
		/// <summary>
		/// Registers the licence server's client, for the server and serial key of ConfigLicense,
		/// as itself and as IEncryptedMessageSender. Its Decryptor is null until the key exchange,
		/// so until then no answer is read and the free limits apply.
		/// </summary>
		public void Initialize()
		{
			var messageSender = new EncryptedMessageSender(ConfigLicense.I.ServerHost, ConfigLicense.I.ServerPort, SerialKeyProvider.SerialKey?.ToString(), new FingerPrintProvider().GetFingerPrint());
			Workflow.RegisterInstance(messageSender);
			Workflow.RegisterInstance<IEncryptedMessageSender>(messageSender);
		}
	}
}
