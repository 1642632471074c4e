using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace ZenreVex.Common
{
	/// <summary>
	/// In-memory protobuf serialization, with protobuf-net's default model unless a model is given.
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

		/// <summary>
		/// The object serialized with the given model, as Base64 text; Deserialize&lt;T&gt;(string)
		/// reads it back with the default model, so a type written by another model is read as any
		/// type with the same field numbers.
		/// </summary>
		public static string SerializeToString<T>(T obj, TypeModel model)
		{
			using (var stream = new MemoryStream())
			{
				model.Serialize(stream, obj);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		public static T Deserialize<T>(string str)
		{
			return Deserialize<T>(Convert.FromBase64String(str));
		}
	}
}
