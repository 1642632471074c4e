using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common
{
	/// <summary>
	/// Saves objects to files and loads them back in protobuf format, with protobuf-net's default
	/// model unless another model is given. Lives in ZenreVex, the lowest part that references
	/// protobuf-net.
	/// </summary>
	public class SaveLoadObjectProto : ISaveLoadObjectService
	{
		readonly TypeModel model;

		public SaveLoadObjectProto()
			: this(RuntimeTypeModel.Default)
		{
		}

		/// <summary>
		/// Reads and writes with the given model, for example one that knows types the default
		/// model is not to be filled with.
		/// </summary>
		public SaveLoadObjectProto(TypeModel model)
		{
			this.model = model;
		}

		/// <summary>
		/// Returns default(T) (null for a class) when the file cannot be read or does not hold a
		/// valid T (a damaged file, or one holding another type of the same hierarchy).
		/// </summary>
		public T LoadObject<T>(string path)
		{
			try
			{
				using (var stream = File.OpenRead(path))
				{
					return (T)model.Deserialize(stream, null, typeof(T));
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
				|| ex is ProtoException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
			{
				return default(T);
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
				model.Serialize(stream, obj);
				bytes = stream.ToArray();
			}
			File.WriteAllBytes(path, bytes);
		}
	}
}
