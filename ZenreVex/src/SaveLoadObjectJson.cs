using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>
	/// Saves objects to files and loads them back as indented JSON text, with Json.NET's default
	/// settings: public fields and properties.
	/// </summary>
	public class SaveLoadObjectJson : ISaveLoadObjectService
	{
		/// <summary>
		/// Throws when the file is missing or does not hold JSON text of a T.
		/// </summary>
		public T LoadObject<T>(string path)
		{
			return JsonConvert.DeserializeObject<T>(File.ReadAllText(path, Encoding.UTF8));
		}

		public void SaveObject<T>(string path, T obj)
		{
			File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented), Encoding.UTF8);
		}
	}
}
