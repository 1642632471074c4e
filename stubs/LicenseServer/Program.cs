// Stand-in for the company's licence server that EncryptedMessageSender talks to. It speaks the
// same protocol (ClientServerCommon: length-prefixed protobuf messages, a session key sent under the
// client's RSA key, requests and answers AES-encrypted with it) on 127.0.0.1, port 47810 unless
// another is given as argument. It answers every version as supported and not required, and always
// refuses: no active subscription, no active trial, no PokerMaster licence, whatever the serial key,
// machine or date.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using ClientServerCommon;
using ZenreVex.Common;

namespace LicenseServer
{
    public class Program
    {
        public const int DefaultPort = 47810;

        private readonly TcpListener listener;
        private readonly ConcurrentDictionary<string, byte[][]> sessionKeys = new ConcurrentDictionary<string, byte[][]>();

        public Program(int port) => listener = new TcpListener(IPAddress.Loopback, port);

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            new Program(port).Start();
            Console.WriteLine($"Licence server stand-in listening on 127.0.0.1:{port}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Stop();

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch (Exception) { return; } // stopped
                Task.Run(() => ServeClient(client));
            }
        }

        private async Task ServeClient(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        var request = ProtoHelper.Deserialize<RequestEnvelope>(await MessageFrames.ReadAsync(stream));
                        await MessageFrames.WriteAsync(stream, ProtoHelper.SerializeToBytes(Answer(request)));
                    }
                }
                catch (Exception) { } // the client went away
            }
        }

        private AnswerEnvelope Answer(RequestEnvelope request)
        {
            if (request.RequestType == nameof(KeyRequest))
                return new AnswerEnvelope { Body = ProtoHelper.SerializeToBytes(NewSession(ProtoHelper.Deserialize<KeyRequest>(request.Body))) };

            if (request.SessionId == null || !sessionKeys.TryGetValue(request.SessionId, out var sessionKey))
                return new AnswerEnvelope { Status = AnswerStatus.UnknownSession };
            byte[] key = sessionKey[0], iv = sessionKey[1];
            byte[] body = SymmetricCryptHelper.Decrypt(request.Body, key, iv);
            byte[] Encrypt<T>(T value) => SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(value), key, iv);

            object answer;
            switch (request.RequestType)
            {
                case nameof(VersionInfoRequest):
                    // The client's own version is the current one.
                    answer = new VersionInfo { CurrentVersion = ProtoHelper.Deserialize<VersionInfoRequest>(body).CurrentClientVersion };
                    break;
                case nameof(LicenseInfoRequest):
                    answer = new LicenseInfoAnswer { EncryptedSubscriptionInfo = Encrypt(new SubscriptionInfo { IsActive = false, DateEnds = DateTime.Now, DaysLeft = 0 }) };
                    break;
                case nameof(TrialInfoRequest):
                    answer = new TrialInfoAnswer { EncryptedTrialInfo = Encrypt(new TrialInfo { IsActive = false, DateEnds = DateTime.Now, DaysLeft = 0 }) };
                    break;
                case nameof(PokerMasterLicenseRequest):
                    // Neither a PokerMaster trial nor a subscription.
                    answer = new PokerMasterLicenseAnswer();
                    break;
                default:
                    return new AnswerEnvelope { Status = AnswerStatus.UnknownRequest };
            }
            return new AnswerEnvelope { Body = Encrypt(answer) };
        }

        private KeyAnswer NewSession(KeyRequest request)
        {
            using (var aes = Aes.Create())
            using (var rsa = new RSACryptoServiceProvider())
            {
                aes.KeySize = 256;
                aes.GenerateKey();
                aes.GenerateIV();
                rsa.FromXmlString(request.PublicKey);

                string sessionId = Guid.NewGuid().ToString("N");
                sessionKeys[sessionId] = new[] { aes.Key, aes.IV };
                return new KeyAnswer { SessionId = sessionId, EncryptedKey = rsa.Encrypt(aes.Key, true), EncryptedIV = rsa.Encrypt(aes.IV, true) };
            }
        }
    }
}
