using System;
using System.IO;
using ProtoBuf;

namespace Common
{
	/// <summary>
	/// Saves objects to files and loads them back in protobuf format, with protobuf-net's default
	/// model. Lives in ZenreVex, the lowest part that references protobuf-net.
	/// </summary>
	public class SaveLoadObjectProto
	{
		/// <summary>
		/// Returns null when the file cannot be read or does not hold a valid T (a damaged file, or
		/// one holding another type of the same hierarchy).
		/// </summary>
		public T LoadObject<T>(string path)
			where T : class
		{
			try
			{
				using (var stream = File.OpenRead(path))
				{
					return Serializer.Deserialize<T>(stream);
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
				|| ex is ProtoException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
			{
				return null;
			}
		}

		/// <summary>
		/// The object is serialized in full before the file is written, so a failed serialization
		/// leaves an existing file untouched.
		/// </summary>
		public void SaveObject<T>(string path, T obj)
		{
			byte[] bytes;
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize(stream, obj);
				bytes = stream.ToArray();
			}
			File.WriteAllBytes(path, bytes);
		}
	}
}
