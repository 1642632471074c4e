using System.IO;
using ProtoBuf;

namespace ZenreVex.Common
{
	/// <summary>
	/// In-memory protobuf serialization with protobuf-net's default model.
	/// </summary>
	public static class ProtoHelper
	{
		public static byte[] SerializeToBytes<T>(T obj)
		{
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize(stream, obj);
				return stream.ToArray();
			}
		}

		public static T Deserialize<T>(byte[] bytes)
		{
			using (var stream = new MemoryStream(bytes))
			{
				return Serializer.Deserialize<T>(stream);
			}
		}
	}
}
