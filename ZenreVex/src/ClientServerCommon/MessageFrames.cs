using System;
using System.IO;
using System.Threading.Tasks;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's messages on the wire: each is its length (4 bytes, little-endian)
	/// followed by that many bytes.
	/// </summary>
	public static class MessageFrames
	{
		const int MaxLength = 16 * 1024 * 1024;

		public static async Task WriteAsync(Stream stream, byte[] message)
		{
			await stream.WriteAsync(BitConverter.GetBytes(message.Length), 0, 4);
			await stream.WriteAsync(message, 0, message.Length);
			await stream.FlushAsync();
		}

		/// <summary>
		/// Throws EndOfStreamException when the other side closed the connection first.
		/// </summary>
		public static async Task<byte[]> ReadAsync(Stream stream)
		{
			int length = BitConverter.ToInt32(await ReadExactlyAsync(stream, 4), 0);
			if (length < 0 || length > MaxLength)
				throw new IOException($"A message of {length} bytes is not one of the licence server's");

			return await ReadExactlyAsync(stream, length);
		}

		static async Task<byte[]> ReadExactlyAsync(Stream stream, int count)
		{
			var buffer = new byte[count];
			for (int read = 0; read < count;)
			{
				int n = await stream.ReadAsync(buffer, read, count - read);
				if (n == 0)
					throw new EndOfStreamException("The connection was closed");
				read += n;
			}
			return buffer;
		}
	}
}
