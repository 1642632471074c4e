using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using ZenreVex.Common;

namespace ClientServerCommon
{
	/// <summary>
	/// The client of the licence server, on one TCP connection to host:port opened when first
	/// needed. The key exchange opens a session whose key encrypts every later request and
	/// answer; the encrypted parts inside the answers are opened with Decryptor.
	/// </summary>
	public class EncryptedMessageSender : IEncryptedMessageSender
	{
		/// <summary>
		/// The pause before a failed exchange is tried again.
		/// </summary>
		public const int RetryDelayMs = 1000;

		readonly string host;
		readonly int port;
		readonly string serialKey;
		readonly string fingerPrint;
		readonly SemaphoreSlim exchangeLock = new SemaphoreSlim(1, 1);

		TcpClient client;
		string sessionId;
		byte[] key;
		byte[] iv;

		/// <summary>
		/// The user is known to the server by the serial key (null without one) and the machine's
		/// fingerprint, both sent with the key request.
		/// </summary>
		public EncryptedMessageSender(string host, int port, string serialKey, string fingerPrint)
		{
			this.host = host;
			this.port = port;
			this.serialKey = serialKey;
			this.fingerPrint = fingerPrint;
		}

		/// <summary>
		/// Null until a key has been received.
		/// </summary>
		public StreamDecryptor Decryptor { get; private set; }

		/// <summary>
		/// Asks for a session key until the server answers (see UntilConnectedAsync).
		/// </summary>
		public Task RequestKeyUntilConnectedAsync(IConnectionObserver observer)
		{
			return UntilConnectedAsync(async () =>
			{
				await RequestKeyAsync();
				return true;
			}, observer);
		}

		/// <summary>
		/// Sends the request until the server answers (see UntilConnectedAsync).
		/// </summary>
		public Task<TAnswer> RequestUntilConnectedAsync<TAnswer>(IRequest<TAnswer> request, IConnectionObserver observer)
		{
			return UntilConnectedAsync(() => RequestAsync(request), observer);
		}

		/// <summary>
		/// Tries the exchange every RetryDelayMs until it gets through. The observer is told once
		/// that the connection is lost, at the first failure, and once that it is back, when a
		/// retry gets through.
		/// </summary>
		async Task<T> UntilConnectedAsync<T>(Func<Task<T>> exchange, IConnectionObserver observer)
		{
			bool isLost = false;
			while (true)
			{
				try
				{
					T result = await exchange();
					if (isLost)
					{
						LogSessions.Network.LogMessage($"Licence server {host}:{port} reconnected");
						observer?.OnReconnected();
					}
					return result;
				}
				catch (Exception e) when (e is IOException || e is SocketException)
				{
					if (!isLost)
					{
						isLost = true;
						LogSessions.Network.LogException($"Licence server {host}:{port} does not answer", e);
						observer?.OnConnectionLost();
					}
				}

				await Task.Delay(RetryDelayMs);
			}
		}

		/// <summary>
		/// The server sends the session key encrypted with a fresh RSA public key of the client,
		/// so only this client can read it.
		/// </summary>
		async Task RequestKeyAsync()
		{
			using (var rsa = new RSACryptoServiceProvider(2048))
			{
				AnswerEnvelope answer = await ExchangeAsync(new RequestEnvelope
				{
					RequestType = nameof(KeyRequest),
					Body = ProtoHelper.SerializeToBytes(new KeyRequest { PublicKey = rsa.ToXmlString(false), SerialKey = serialKey, FingerPrint = fingerPrint })
				});

				var keyAnswer = ProtoHelper.Deserialize<KeyAnswer>(answer.Body);
				key = rsa.Decrypt(keyAnswer.EncryptedKey, true);
				iv = rsa.Decrypt(keyAnswer.EncryptedIV, true);
				sessionId = keyAnswer.SessionId;
				Decryptor = new StreamDecryptor(key, iv);
			}
		}

		/// <summary>
		/// A server that has forgotten the session (it was restarted) gets a new key request first,
		/// so Decryptor changes and answers received before can no longer be opened with it.
		/// </summary>
		async Task<TAnswer> RequestAsync<TAnswer>(IRequest<TAnswer> request)
		{
			if (sessionId == null)
				await RequestKeyAsync();

			AnswerEnvelope answer = await ExchangeAsync(Encrypt(request));
			if (answer.Status == AnswerStatus.UnknownSession)
			{
				await RequestKeyAsync();
				answer = await ExchangeAsync(Encrypt(request));
			}

			return ProtoHelper.Deserialize<TAnswer>(SymmetricCryptHelper.Decrypt(answer.Body, key, iv));
		}

		RequestEnvelope Encrypt<TAnswer>(IRequest<TAnswer> request)
		{
			return new RequestEnvelope
			{
				SessionId = sessionId,
				RequestType = request.GetType().Name,
				Body = SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes<object>(request), key, iv)
			};
		}

		/// <summary>
		/// One message there and its answer back. A failed exchange closes the connection; the
		/// next one opens a new connection.
		/// </summary>
		async Task<AnswerEnvelope> ExchangeAsync(RequestEnvelope envelope)
		{
			await exchangeLock.WaitAsync();
			try
			{
				if (client == null)
				{
					client = new TcpClient();
					await client.ConnectAsync(host, port);
				}

				NetworkStream stream = client.GetStream();
				await MessageFrames.WriteAsync(stream, ProtoHelper.SerializeToBytes(envelope));
				var answer = ProtoHelper.Deserialize<AnswerEnvelope>(await MessageFrames.ReadAsync(stream));
				if (answer.Status == AnswerStatus.UnknownRequest)
					throw new InvalidOperationException($"The licence server does not know the request {envelope.RequestType}");

				return answer;
			}
			catch (Exception)
			{
				client?.Close();
				client = null;
				throw;
			}
			finally
			{
				exchangeLock.Release();
			}
		}
	}
}
